/*
 * Stage configuration for the EFMat Pasat Plus Task. Its attributes declare the label, a
 * practice-trial count of 5, remedial settings and a 10-second response timeout, while the class
 * body only supplies display strings.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Configuration for playing the EFMat PASAT+ Task.
    /// </summary>
    [PropertyChoiceTitle("EFMat Pasat Plus Task", "EFMatPasatPlusTask"), PropertyChoiceInfo("EFMat Pasat Plus Task"),
     StringFieldDisplay("StageLabel", "Stage Label", "EFMat Pasat Plus Task"),
    IntFieldDisplay("NumPracticeTrials", "NumPracticeTrials", 5),
     BoolDisplay("UsingRemedial", "Using Remedial", true),
     IntFieldDisplay("PracticeErrorsForRemedial", "Num Practice Errors For Remedial", 1),
        DoubleFieldDisplay("ResponseTimeoutTime", "Time to Respond", 10.0, unit: "s"),
    ]
    public class EFMatPasatPlusTaskStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// Fixed type text; DisplayText and DisplayName both show the editable StageLabel.
        /// </summary>
        public override string DisplayStageTypeText { get { return "EFMat Pasat Plus Task"; } }
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }

    }
}
