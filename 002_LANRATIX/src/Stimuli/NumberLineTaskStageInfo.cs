using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Configuration for playing the Number Line Task.  The Number Line Task is given by Task Name "NumberLineTask"
    /// </summary>
    [PropertyChoiceTitle("Number Line Task", "NumberLineTask"), PropertyChoiceInfo("Number Line Task"),
     StringFieldDisplay("StageLabel", "Stage Label", "Number Line Task")]
    public class NumberLineTaskStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// Type text is fixed, while DisplayText and DisplayName both follow the editable
        /// StageLabel.
        /// </summary>
        public override string DisplayStageTypeText { get { return "Number Line Task"; } }
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }

    }
}
