// The stages of the ACT drawing task, whose engine (DrawingTaskEngine) is not part of this program.
// Each holds what the battery reads from it: its label.
using RALNOFEN.Parameters;
using Stimuli;

namespace ACT.Drawing
{
    /// <summary>
    /// Adds no members; it only gives the three drawing stages one shared base type under
    /// GeneralBatteryStageInfo.
    /// </summary>
    public abstract class DrawingBaseStageInfo : GeneralBatteryStageInfo
    {
    }

    /// <summary>
    /// The attribute strings of each drawing stage repeat its type text; the three classes differ
    /// only in these strings.
    /// </summary>
    [PropertyChoiceTitle("ACT: Drawing Instructions", "DrawingInstructions")]
    [StringFieldDisplay("StageLabel", "Stage Label", "ACT: Drawing Instructions")]
    public class DrawingInstructionsStageInfo : DrawingBaseStageInfo
    {
        /// <summary>
        /// The text and the name shown for the stage are both its StageLabel, so editing the label
        /// changes both; only this type text stays fixed.
        /// </summary>
        public override string DisplayStageTypeText => "ACT: Drawing Instructions";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// Same pattern as the instructions stage, with the copy strings.
    /// </summary>
    [PropertyChoiceTitle("ACT: Drawing Copy", "DrawingCopy")]
    [StringFieldDisplay("StageLabel", "Stage Label", "ACT: Drawing Copy")]
    public class DrawingCopyStageInfo : DrawingBaseStageInfo
    {
        public override string DisplayStageTypeText => "ACT: Drawing Copy";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// Same pattern again, with the freehand strings.
    /// </summary>
    [PropertyChoiceTitle("ACT: Drawing Freehand", "DrawingFreehand")]
    [StringFieldDisplay("StageLabel", "Stage Label", "ACT: Drawing Freehand")]
    public class DrawingFreehandStageInfo : DrawingBaseStageInfo
    {
        public override string DisplayStageTypeText => "ACT: Drawing Freehand";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }
}
