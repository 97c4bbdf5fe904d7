/*
 * Termination rules for the recency weighted algorithm, which passes in its trial total and
 * reversal count. The rules are never done, done at Value reversals, or done at Value trials.
 */
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.RecencyWeightedAlgorithm
{
    #region Termination rules
    [PropertyChoiceTitle("No Termination")]
    public class NoTermination : CommonPropertyGroup, ITerminationRule
    {
        bool ITerminationRule.IsDone(int trials, int reversals) => false;
    }

    [PropertyChoiceTitle("Total Reversal Count")]
    [IntFieldDisplay("Value", "Reversal Count", 12, 1, int.MaxValue, "reversals")]
    public class ReversalCountTermination : SimpleValueStore<int>, ITerminationRule
    {
        bool ITerminationRule.IsDone(int trials, int reversals) => reversals >= Value;
    }

    [PropertyChoiceTitle("Trial Count")]
    [IntFieldDisplay("Value", "Trial Count", 40, 1, int.MaxValue, "trials")]
    public class TrialCountTermination : SimpleValueStore<int>, ITerminationRule
    {
        /// <summary>
        /// Neutral results are included in trials, since the host counts every result it accepts.
        /// </summary>
        bool ITerminationRule.IsDone(int trials, int reversals) => trials >= Value;
    }
    #endregion
}
