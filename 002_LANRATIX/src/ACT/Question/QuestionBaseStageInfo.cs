/*
 * Base of the questionnaire stages: it adds a title text and a continue-arrow flag, each tied by
 * nameof to its attribute's field, shows a stage by its StageLabel and leaves the type text to
 * subclasses.
 */
using RALNOFEN.Parameters;
using Stimuli;

namespace ACT.Question
{
    // A questionnaire stage (QuestionTaskEngine runs each kind)
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Question")]
    [BoolDisplay(nameof(ShowContinueArrow), "Show Tap Arrow on Continue", false)]
    public abstract class QuestionBaseStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField(nameof(TitleText))] public string TitleText { get; set; }
        [DisplayInputField(nameof(ShowContinueArrow))] public bool ShowContinueArrow { get; set; }

        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }
}
