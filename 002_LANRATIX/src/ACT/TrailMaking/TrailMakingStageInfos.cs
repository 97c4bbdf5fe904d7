// The stages of the ACT trail making task, whose engine (TrailMakingTaskEngine) is not part of this program.
// Each holds what the battery reads from it: its label.
using RALNOFEN.Parameters;
using Stimuli;

namespace ACT.TrailMaking
{
    /// <summary>
    /// Shared base of the three trail making stages; it adds nothing of its own, so every setting
    /// comes from GeneralBatteryStageInfo.
    /// </summary>
    public abstract class TrailMakingBaseStageInfo : GeneralBatteryStageInfo
    {
    }

    /// <summary>
    /// The default label set here equals the type text below, so the two read alike until
    /// StageLabel is edited.
    /// </summary>
    [PropertyChoiceTitle("ACT: Trail Making Instructions", "TrailMakingInstructions")]
    [StringFieldDisplay("StageLabel", "Stage Label", "ACT: Trail Making Instructions")]
    public class TrailMakingInstructionsStageInfo : TrailMakingBaseStageInfo
    {
        /// <summary>
        /// The type text stays fixed while DisplayText and DisplayName both follow StageLabel, so
        /// renaming the label changes the two shown names but not the type.
        /// </summary>
        public override string DisplayStageTypeText => "ACT: Trail Making Instructions";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// Same shape as the instructions stage; only the titles and the default label differ.
    /// </summary>
    [PropertyChoiceTitle("ACT: Trail Making Demonstration", "TrailMakingDemonstration")]
    [StringFieldDisplay("StageLabel", "Stage Label", "ACT: Trail Making Demonstration")]
    public class TrailMakingDemonstrationStageInfo : TrailMakingBaseStageInfo
    {
        public override string DisplayStageTypeText => "ACT: Trail Making Demonstration";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// Same shape again, for the task stage.
    /// </summary>
    [PropertyChoiceTitle("ACT: Trail Making Task", "TrailMakingTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", "ACT: Trail Making Task")]
    public class TrailMakingTaskStageInfo : TrailMakingBaseStageInfo
    {
        public override string DisplayStageTypeText => "ACT: Trail Making Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }
}
