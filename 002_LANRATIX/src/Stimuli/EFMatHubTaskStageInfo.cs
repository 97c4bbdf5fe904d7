/*
 * Stage configuration for the EFMat Hub Task whose only editable field is its stage label. The
 * display text and name both return that label, while the stage-type text stays fixed.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Configuration for playing the EFMat Hub Task.
    /// </summary>
    [PropertyChoiceTitle("EFMat Hub Task", "EFMatHubTask"), PropertyChoiceInfo("EFMat Hub Task"),
     StringFieldDisplay("StageLabel", "Stage Label", "EFMat Hub Task")]
    public class EFMatHubTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText { get { return "EFMat Hub Task"; } }
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }
    }
}
