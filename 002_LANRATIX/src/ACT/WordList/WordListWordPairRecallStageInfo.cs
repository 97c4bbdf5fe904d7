/*
 * Declares the settings of the word-pair recall stage and the choice of what follows each word's
 * record time. The pair order dropdown is filled from ACTLibrary's order names, and the attributes
 * keep each time in whole milliseconds at or above 0. PopulateModuleTypes records that the stage
 * needs the ACT module.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // Plays the first word of each learned pair and records the participant saying the second (an .ogg file per word)
    [PropertyChoiceTitle("Word List: Word Pair Recall", "WordListWordPairRecall")]
    [PropertyChoiceInfo("Plays a word of each pair and records the participant saying its partner")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word Pair Recall")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Word Pairs")]
    [StringFieldDisplay(nameof(PlaybackText), "Playback Text", "Listen")]
    [StringFieldDisplay(nameof(RecordingText), "Recording Text", "Say the other word of the pair")]
    [StringDropdownDisplay(nameof(WordPairOrder), "Word Pair Order", nameof(GetWordPairOrderChoices))]
    [IntFieldDisplay(nameof(PlaybackSilenceTime), "Silence Before Each Word", 500, minValue: 0, units: "ms")]
    [IntFieldDisplay(nameof(RecordTime), "Record Time", 5000, minValue: 0, units: "ms")]
    public class WordListWordPairRecallStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))] public string TitleText { get; set; }
        [DisplayInputField(nameof(PlaybackText))] public string PlaybackText { get; set; }
        [DisplayInputField(nameof(RecordingText))] public string RecordingText { get; set; }
        /// <summary>
        /// Holds one of the names GetWordPairOrderChoices offered; the training stage draws from
        /// the same list, so both stages can be set to the same order.
        /// </summary>
        [DisplayInputField(nameof(WordPairOrder))] public string WordPairOrder { get; set; }
        /// <summary>
        /// Milliseconds, default 500; RecordTime below defaults to 5000.
        /// </summary>
        [DisplayInputField(nameof(PlaybackSilenceTime))] public int PlaybackSilenceTime { get; set; }
        [DisplayInputField(nameof(RecordTime))] public int RecordTime { get; set; }

        /// <summary>
        /// Only the two listed behaviors are offered; the continue-button one adds a wait after the
        /// press.
        /// </summary>
        [AppendSelection(typeof(BetweenPairsBehaviorImmediate), typeof(BetweenPairsBehaviorContinueButton))]
        public IBetweenPairsBehavior BetweenPairsBehavior { get; set; }

        public override string DisplayStageTypeText => "Word Pair Recall";

        /// <summary>
        /// Adds ACT to the caller's collection without clearing it first.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.ACT);
        }

        /// <summary>
        /// Static and named by nameof in the dropdown attribute; it returns ACTLibrary's list as
        /// is, the same call the training stage makes.
        /// </summary>
        public static List<string> GetWordPairOrderChoices()
        {
            return ACTLibrary.GetWordPairOrderNames();
        }
    }

    // What happens once a word's record time has passed
    [PropertyGroupTitle("Between Pairs", "BetweenPairsBehavior")]
    public interface IBetweenPairsBehavior : IPropertyGroup
    {
    }

    // The recording ends and the next word plays
    [PropertyChoiceTitle("Next Word Immediately", "Immediate", StandardChoiceRendering)]
    public class BetweenPairsBehaviorImmediate : CommonPropertyGroup, IBetweenPairsBehavior
    {
    }

    // The recording goes on until the participant presses continue; the next word plays PostContinueWaitTime later
    [PropertyChoiceTitle("Continue Button", "ContinueButton", StandardChoiceRendering)]
    [IntFieldDisplay(nameof(PostContinueWaitTime), "Wait After Continue", 1000, minValue: 0, units: "ms")]
    public class BetweenPairsBehaviorContinueButton : CommonPropertyGroup, IBetweenPairsBehavior
    {
        /// <summary>
        /// Milliseconds, default 1000 per the attribute; it exists only on this behavior, so the
        /// immediate choice has no wait to set.
        /// </summary>
        [DisplayInputField(nameof(PostContinueWaitTime))] public int PostContinueWaitTime { get; set; }
    }
}
