/*
 * Stage configuration for the EFMat PASAT+ Task. The class attributes declare every editable field
 * with its label and default, and each duration has a zero minimum in seconds. Each property
 * marked DisplayInputField receives the field whose key matches its argument. StageLabel is
 * declared in the attributes, but its property comes from the base class, and the display text and
 * name both echo it.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Configuration for playing the EFMat PASAT+ Task.
    /// </summary>
    [PropertyChoiceTitle("EFMat PASAT+ Task", "EFMatPasatTask"), PropertyChoiceInfo("EFMat PASAT+ Task"),
     StringFieldDisplay("StageLabel", "Stage Label", "EFMat PASAT+ Task"),
     BoolDisplay("TaskOnly", "Task Only", false),
     BoolDisplay("EnableTutorial", "EnableTutorial", true),
     BoolDisplay("EnablePractice", "EnablePractice", true),
     BoolDisplay("EnableRemedial", "EnableRemedial", true),
     BoolDisplay("UsingRemedial", "Using Remedial", true),
     IntFieldDisplay("PracticeErrorsForRemedial", "Num Practice Errors For Remedial", 3),
     IntFieldDisplay("NumPracticeTrials", "Num Practice Trials", 6),
    IntFieldDisplay("NumAssessmentTrials", "Num Assessment Trials", 21),
     DoubleFieldDisplay("StimPrepDuration", "Stim Prep Duration", 1.0, minimumValue: 0.0, unit: "s"),
    DoubleFieldDisplay("CueDuration", "Cue Duration", 3.0, minimumValue: 0.0, unit: "s"),
     DoubleFieldDisplay("ResponseTime", "Response Time", 30.0, minimumValue: 0.0, unit: "s"),
    DoubleFieldDisplay("PracticeResponseHighlightTime", "Highlight Duration of Practice Answers", 0.5, minimumValue: 0.0, unit: "s")
    ]
    public class EFMatPasatTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText { get { return "EFMat PASAT+ Task"; } }
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }


        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }

        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        /// <summary>
        /// EnableTutorial, EnablePractice and EnableRemedial all default to true in the attributes.
        /// </summary>
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        /// <summary>
        /// In seconds, default 1.0, minimum 0, like the three durations that follow.
        /// </summary>
        [DisplayInputField("StimPrepDuration")]
        public double StimPrepDuration { get; set; }

        /// <summary>
        /// In seconds, default 3.0.
        /// </summary>
        [DisplayInputField("CueDuration")]
        public double CueDuration { get; set; }

        /// <summary>
        /// In seconds, default 30.0.
        /// </summary>
        [DisplayInputField("ResponseTime")]
        public double ResponseTime { get; set; }

        /// <summary>
        /// Seconds that practice answers stay highlighted, default 0.5.
        /// </summary>
        [DisplayInputField("PracticeResponseHighlightTime")]
        public double PracticeResponseHighlightTime { get; set; }

        [DisplayInputField("UsingRemedial")]
        public bool UsingRemedial { get; set; }
        /// <summary>
        /// Defaults to 3, higher than the default of 1 in the Number Line and Pasat Plus stages.
        /// </summary>
        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }
        /// <summary>
        /// Defaults to 6 practice trials, while NumAssessmentTrials below defaults to 21.
        /// </summary>
        [DisplayInputField("NumPracticeTrials")]
        public int NumPracticeTrials { get; set; }
        [DisplayInputField("NumAssessmentTrials")]
        public int NumAssessmentTrials { get; set; }
    }
}
