using RALNOFEN.Parameters;
using Stimuli;

namespace ACT.WordList
{
    // A stage of the word list task (WordListTaskEngine runs each kind)
    [BoolDisplay(nameof(ShowContinueArrow), "Show Tap Arrow on Continue", false)]
    public abstract class WordListBaseStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField(nameof(ShowContinueArrow))] public bool ShowContinueArrow { get; set; }

        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }
}
