using RALNOFEN.Parameters;

namespace Stimuli
{
    // A pause with a message (BreakPanelUI shows it)
    [PropertyChoiceTitle("Break", "Break")]
    [PropertyChoiceInfo("A pause with a message.")]
    [IntFieldDisplay("BreakDuration", "Break Duration", 60, 0, int.MaxValue, "s")]
    [MultiLineStringFieldDisplay("BreakText", "Break Text", "Take a break.")]
    [BoolDisplay("AutomaticallyEndBreak", "Automatically End Break", false)]
    [BoolDisplay("AllowSkipBreak", "Allow Skipping Break", true)]
    public class BreakStageInfo : BatteryStageInfo
    {
        // In seconds
        [DisplayInputField("BreakDuration")]
        public int BreakDuration { get; set; }

        [DisplayInputField("BreakText")]
        public string BreakText { get; set; }

        // Whether the break ends by itself when its duration is over, or waits for the participant
        [DisplayInputField("AutomaticallyEndBreak")]
        public bool AutomaticallyEndBreak { get; set; }

        // Whether the study administrator can end the break early
        [DisplayInputField("AllowSkipBreak")]
        public bool AllowSkipBreak { get; set; }

        public override string DisplayStageTypeText => "Break";
        public override string DisplayText => $"Break ({BreakDuration} s)";
        public override string DisplayName => DisplayText;
    }
}
