using LightJson;
using RALNOFEN.Parameters;

namespace Stimuli.PL
{
    // The kind of task that runs a perceptual-learning assessment (MenuManager.InitiatePLTask picks its engine)
    public enum PLTaskType
    {
        ABTask,
        YesNoTask,
        PeripheryTask,
        TLTask,
        LandoltCTask
    }

    // A perceptual-learning assessment. Its engines are not part of this program: an assessment here holds what the
    // battery reads from it, and its task type picks the engine that would run it.
    [PropertyGroupTitle("PL Assessment")]
    [StringFieldDisplay("Name", "Name", "")]
    [EnumDropdownDisplay("TaskType", "Task Type", (int)PLTaskType.ABTask)]
    public class PLAssessmentInfo : CommonPropertyGroup
    {
        [DisplayInputField("Name")]
        public string Name { get; set; }

        [DisplayInputField("TaskType")]
        public PLTaskType TaskType { get; set; }

        public TestingFeatures PLTestingFeatures { get; set; }

        public PLAssessmentInfo()
        {
        }

        public PLAssessmentInfo(JsonObject data)
        {
            Deserialize(data);
        }
    }

    // Runs a perceptual-learning assessment kept in the battery itself
    [PropertyChoiceTitle("PL Assessment", "LocalPLAssessment")]
    [PropertyChoiceInfo("Runs a perceptual-learning assessment kept in this battery.")]
    public class LocalPLAssessmentStageInfo : BatteryStageInfo
    {
        public PLAssessmentInfo PLAssessmentInfo { get; set; }

        public override string DisplayStageTypeText => "PL Assessment";
        public override string DisplayText => PLAssessmentInfo?.Name;
        public override string DisplayName => PLAssessmentInfo?.Name;

        public LocalPLAssessmentStageInfo()
        {
        }

        public LocalPLAssessmentStageInfo(PLAssessmentInfo plAssessmentInfo)
        {
            PLAssessmentInfo = plAssessmentInfo;
            plAssessmentInfo?.SetParent(this);
        }
    }

    // The choice of the battery editor's "new stage" list that opens the PL assessment editor (absent from this program)
    [PropertyChoiceTitle("New PL Assessment", "NewPLAssessment")]
    public class NewPLAssessmentStageInfo : BatteryStageInfo
    {
        public override string DisplayStageTypeText => "New PL Assessment";
        public override string DisplayText => "New PL Assessment";
        public override string DisplayName => "New PL Assessment";
    }
}
