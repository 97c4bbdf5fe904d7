/*
 * Adds a layout choice for the default mock trial: a dogs-only, cats-only or mixed row.
 */
using EFMat;

namespace EFMatCancellation
{
    public class EFMatCancellationMockTrialViewConfig : EFMatMockTrialViewConfig
    {
        public enum MockTrialType {
            Dogs,
            Cats,
            DogsAndCats
        }
        public MockTrialType mockTrialType;
    }
}
