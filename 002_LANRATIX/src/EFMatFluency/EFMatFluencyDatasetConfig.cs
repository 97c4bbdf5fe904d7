/*
 * A settings container that holds a requested trial count.
 */
namespace EFMatFluency
{
    public class EFMatFluencyDatasetConfig
    {
        public int numTrials;
    }
}
