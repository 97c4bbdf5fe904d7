/*
 * Holds the editable settings for one EFMat fluency stage: which phases are enabled, remedial
 * thresholds, trial counts, timings, the dataset and the keypad side. Each class-level display
 * attribute gives a field's label and default, plus a range and unit for numbers. The property
 * tagged with the same key receives the value. Two static methods build the option lists for the
 * dataset and keypad dropdowns.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Modularization;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.RenderingAttributes;

namespace Stimuli
{
    [PropertyChoiceTitle("EFMat Fluency Task", "EFMatFluencyTask", StandardChoiceRendering)]
    [PropertyChoiceInfo("EFMat Fluency Task")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "EFMat Fluency Task")]    
    [BoolDisplay(nameof(TaskOnly), "Task Only", false)]

    [BoolDisplay(nameof(EnableTutorial), "EnableTutorial", true)]
    [BoolDisplay(nameof(EnablePractice), "EnablePractice", true)]
    [BoolDisplay(nameof(EnableRemedial), "EnableRemedial", true)]
    [BoolDisplay(nameof(EnableAssessment), "EnableAssessment", true)]


    [BoolDisplay(nameof(UsingRemedial), "Using Remedial", true)]
    [IntFieldDisplay(nameof(PracticeErrorsForRemedial), "Num Practice Errors For Remedial", 1, int.MinValue, int.MaxValue, "")]
    [BoolDisplay(nameof(ShowTimer), "Show Timer", true)]
    [IntFieldDisplay(nameof(AssessmentTimer), "Assessment Timer", 180, int.MinValue, int.MaxValue, "s")]
    
    [StringFieldDisplay(nameof(PracticeTrials), "Practice Trials", "")]
    [IntFieldDisplay(nameof(NumPracticeTrials), "Num Practice Trials", 6, int.MinValue, int.MaxValue, "")]
    [IntFieldDisplay(nameof(NumAssessmentTrials), "Num Assessment Trials", 21, int.MinValue, int.MaxValue, "")]

    [EnumDropdownDisplay(nameof(FixedDataset), "Assessment Dataset", 2, nameof(GetDatasetList))]

    [BoolDisplay(nameof(RandomSetFirst), "Random Set First", false)]
    [DoubleFieldDisplay(nameof(DurationPerSet), "Duration Per Set", 180, 1, double.MaxValue, "s")]

    [BoolDisplay(nameof(PresentKeypadTypePicker), "Present Keypad Type Picker", true)]
    [EnumDropdownDisplay(nameof(KeypadType), "Keypad Type", (int)EFMatFluency.EFMatFluencyTaskConfig.KeypadType.Right, nameof(GetKeypadType))]

    [DoubleFieldDisplay(nameof(StimPrepDuration), "Stim Prep Duration", 1f, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay(nameof(CueDuration), "Cue Duration", 3f, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay(nameof(ResponseTime), "Response Time", 30, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay(nameof(PracticeResponseHighlightTime), "Highlight Duration of Practice Answers", 0.5f, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay(nameof(FeedbackTime), "Feedback Time", 1.5f, 0, double.MaxValue, "s")]
    public class EFMatFluencyTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "EFMat Fluency Task";
        // Both texts reuse StageLabel, so editing the label changes both.
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        [DisplayInputField(nameof(RandomSetFirst))] public bool RandomSetFirst { get; set; }

        [DisplayInputField(nameof(DurationPerSet))] public double DurationPerSet { get; set; }
        [DisplayInputField(nameof(PresentKeypadTypePicker))] public bool PresentKeypadTypePicker { get; set; }
        // The property keeps the enum type, while the dropdown lists its members by their int
        // values.
        [DisplayInputField(nameof(KeypadType))] public  EFMatFluency.EFMatFluencyTaskConfig.KeypadType KeypadType { get; set; }
        // Only Left and Right are offered, each paired with its enum value as an int.
        public static List<ValueNamePair> GetKeypadType()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)EFMatFluency.EFMatFluencyTaskConfig.KeypadType.Left, "Left"),
                new ValueNamePair((int) EFMatFluency.EFMatFluencyTaskConfig.KeypadType.Right, "Right")
            };
        }

        [DisplayInputField(nameof(TaskOnly))] public bool TaskOnly { get; set; }

        [DisplayInputField(nameof(EnableTutorial))] public bool EnableTutorial { get; set; }
        [DisplayInputField(nameof(EnablePractice))] public bool EnablePractice { get; set; }
        [DisplayInputField(nameof(EnableRemedial))] public bool EnableRemedial { get; set; }
        [DisplayInputField(nameof(EnableAssessment))] public bool EnableAssessment { get; set; }
        

        [DisplayInputField(nameof(ShowTimer))] public bool ShowTimer { get; set; }
        // This is a plain int rather than an enum; its values are the 0 to 2 listed by
        // GetDatasetList.
        [DisplayInputField(nameof(FixedDataset))] public int FixedDataset { get; set; }
        [DisplayInputField(nameof(AssessmentTimer))] public int AssessmentTimer { get; set; }
        [DisplayInputField(nameof(StimPrepDuration))] public double StimPrepDuration { get; set; }
        [DisplayInputField(nameof(CueDuration))] public double CueDuration { get; set; }
        [DisplayInputField(nameof(ResponseTime))] public double ResponseTime { get; set; }
        [DisplayInputField(nameof(PracticeResponseHighlightTime))] public double PracticeResponseHighlightTime { get; set; }
        [DisplayInputField(nameof(FeedbackTime))] public double FeedbackTime { get; set; }
        [DisplayInputField(nameof(UsingRemedial))] public bool UsingRemedial { get; set; }
        [DisplayInputField(nameof(PracticeErrorsForRemedial))] public int PracticeErrorsForRemedial { get; set; }
        [DisplayInputField(nameof(PracticeTrials))] public string PracticeTrials { get; set; }
        [DisplayInputField(nameof(NumPracticeTrials))] public int NumPracticeTrials { get; set; }
        [DisplayInputField(nameof(NumAssessmentTrials))] public int NumAssessmentTrials { get; set; }

        // The values here must stay in step with the FixedDataset default of 2.
        public static List<ValueNamePair> GetDatasetList()
        {
            return new List<ValueNamePair>()
            {
                new ValueNamePair(0, "QM Dataset"),
                new ValueNamePair(1, "WJ Dataset"),
                new ValueNamePair(2, "QM and WJ Dataset"),
            };
        }
    }
}
