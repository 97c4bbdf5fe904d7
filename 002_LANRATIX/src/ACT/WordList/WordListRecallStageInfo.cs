/*
 * Declares the settings of the recall stage: its texts, two times in seconds and the same
 * countdown choice as the play-audio stage.
 */
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // Records the participant saying the words back (an .ogg file), after an optional countdown
    [PropertyChoiceTitle("Word List: Recall", "WordListRecall")]
    [PropertyChoiceInfo("Records the participant recalling the words")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word List Recall")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Word List Recall")]
    [MultiLineStringFieldDisplay(nameof(InstructionsText), "Instructions Text", "Say the words you remember")]
    [DoubleFieldDisplay(nameof(ShowDoneButtonDelay), "Show Done Button After", 5, min: 0, units: "s")]
    [DoubleFieldDisplay(nameof(RecallTimeLimit), "Recall Time Limit", 90, min: 0, units: "s")]
    public class WordListRecallStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))] public string TitleText { get; set; }
        [DisplayInputField(nameof(InstructionsText))] public string InstructionsText { get; set; }
        /// <summary>
        /// Seconds, default 5; the recall limit below defaults to 90, and the attributes only keep
        /// each at or above 0, so nothing here keeps the delay under the limit.
        /// </summary>
        [DisplayInputField(nameof(ShowDoneButtonDelay))] public double ShowDoneButtonDelay { get; set; }
        [DisplayInputField(nameof(RecallTimeLimit))] public double RecallTimeLimit { get; set; }

        /// <summary>
        /// Offers nothing or a Countdown of comma-separated texts.
        /// </summary>
        [AppendSelection(typeof(NoCountdown), typeof(Countdown))]
        public ICountdownType CountdownType { get; set; }

        public override string DisplayStageTypeText => "Word List Recall";
    }
}
