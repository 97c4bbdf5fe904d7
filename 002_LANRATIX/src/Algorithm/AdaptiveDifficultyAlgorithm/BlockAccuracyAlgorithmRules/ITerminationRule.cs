/*
 * Declares a selectable rule that answers, from its host block-accuracy algorithm, whether the
 * algorithm is done.
 */
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.BlockAccuracyAlgorithmRules
{
    [PropertyGroupTitle("Termination Rule", "")]
    public interface ITerminationRule : IPropertyGroup
    {
        bool IsDone(BlockAccuracyAlgorithm hostAlgorithm);
    }
}
