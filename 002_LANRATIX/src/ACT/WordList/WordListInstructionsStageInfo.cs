using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // A page of instructions, ended by the continue button or, if Timeout is set, after that time
    [PropertyChoiceTitle("Word List: Instructions", "WordListInstructions")]
    [PropertyChoiceInfo("Shows instructions for the word list task")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word List Instructions")]
    [MultiLineStringFieldDisplay(nameof(Instructions), "Instructions", "")]
    [DoubleFieldDisplay(nameof(Timeout), "Timeout (0: wait for continue)", 0, min: 0, units: "ms")]
    public class WordListInstructionsStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(Instructions))] public string Instructions { get; set; }
        [DisplayInputField(nameof(Timeout))] public double Timeout { get; set; }

        public override string DisplayStageTypeText => "Word List Instructions";
    }
}
