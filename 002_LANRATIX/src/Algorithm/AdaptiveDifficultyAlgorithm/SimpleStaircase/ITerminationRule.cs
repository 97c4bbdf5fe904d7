/*
 * Answers from the counts of trials and reversals so far whether the run is over.
 */
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase
{
    [PropertyGroupTitle("Termination Rule", "")]
    public interface ITerminationRule : IPropertyGroup
    {
        bool IsDone(int trials, int reversals);
    }
}
