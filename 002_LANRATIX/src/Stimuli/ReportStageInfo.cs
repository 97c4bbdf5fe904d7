using RALNOFEN.Parameters;

namespace Stimuli
{
    // Shows the report of the battery so far (ReportPanelUI, absent from this program, shows it)
    [PropertyChoiceTitle("Report", "Report")]
    [PropertyChoiceInfo("Shows the report of the battery.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Report")]
    public class ReportStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Report";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    // A survey (SurveyPanelUI, absent from this program, runs it)
    [PropertyChoiceTitle("Survey", "Survey")]
    [PropertyChoiceInfo("Runs a survey.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Survey")]
    public class SurveyStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Survey";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }
}
