/*
 * Supplies the termination rules a BlockAccuracyAlgorithm checks through ITerminationRule.IsDone:
 * one never reports done, one compares the host's TotalTrials with Value, and one compares the
 * host's TotalFailedBlocks with FailedBlockCount.
 */
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.BlockAccuracyAlgorithmRules
{
    [PropertyChoiceTitle("No Termination")]
    public class NoTermination : CommonPropertyGroup, ITerminationRule
    {
        bool ITerminationRule.IsDone(BlockAccuracyAlgorithm hostAlgorithm) => false;
    }

    [PropertyChoiceTitle("Trial Count")]
    [IntFieldDisplay("Value", "Trial Count", 45, 1, int.MaxValue, "trials")]
    public class TrialCountTermination : SimpleValueStore<int>, ITerminationRule
    {
        /// <summary>
        /// The comparison is &gt;=, so with Value 45 the rule first reports done when TotalTrials
        /// reaches 45, and it keeps reporting done after that.
        /// </summary>
        bool ITerminationRule.IsDone(BlockAccuracyAlgorithm hostAlgorithm) => hostAlgorithm.TotalTrials >= Value;
    }

    [PropertyChoiceTitle("Failed Blocks")]
    [IntFieldDisplay("FailedBlockCount", "Failed Block Count", 1, 1, int.MaxValue, "blocks")]
    public class FailedBlocksTermination : CommonPropertyGroup, ITerminationRule
    {
        [DisplayInputField("FailedBlockCount")]
        public int FailedBlockCount { get; set; }

        bool ITerminationRule.IsDone(BlockAccuracyAlgorithm hostAlgorithm) => hostAlgorithm.TotalFailedBlocks >= FailedBlockCount;
    }
}
