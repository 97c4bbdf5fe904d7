/*
 * Declares the settings of the word-pair training stage: its texts, a pair order chosen from
 * ACTLibrary's order names, and the gaps within and between pairs in whole milliseconds, kept at
 * or above 0 by the attributes.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // Plays the word pairs of the ACT library to learn, in the order chosen
    [PropertyChoiceTitle("Word List: Word Pair Training", "WordListWordPair")]
    [PropertyChoiceInfo("Plays pairs of words to remember")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word Pair Training")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Word Pairs")]
    [StringFieldDisplay(nameof(PlaybackText), "Playback Text", "Listen to the pairs of words")]
    [StringDropdownDisplay(nameof(WordPairOrder), "Word Pair Order", nameof(GetWordPairOrderChoices))]
    [IntFieldDisplay(nameof(TimeBetweenWordsMS), "Time Between Words of a Pair", 1000, minValue: 0, units: "ms")]
    [IntFieldDisplay(nameof(TimeBetweenPairsMS), "Time Between Pairs", 2000, minValue: 0, units: "ms")]
    public class WordListWordPairStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))] public string TitleText { get; set; }
        [DisplayInputField(nameof(PlaybackText))] public string PlaybackText { get; set; }
        /// <summary>
        /// Holds one of the names GetWordPairOrderChoices offered, from the same list the recall
        /// stage uses.
        /// </summary>
        [DisplayInputField(nameof(WordPairOrder))] public string WordPairOrder { get; set; }
        /// <summary>
        /// Default 1000 within a pair and 2000 between pairs, per the attributes.
        /// </summary>
        [DisplayInputField(nameof(TimeBetweenWordsMS))] public int TimeBetweenWordsMS { get; set; }
        [DisplayInputField(nameof(TimeBetweenPairsMS))] public int TimeBetweenPairsMS { get; set; }

        public override string DisplayStageTypeText => "Word Pair Training";

        /// <summary>
        /// Adds ACT to the caller's collection without clearing it first.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.ACT);
        }

        /// <summary>
        /// Static so the dropdown attribute can name it by nameof.
        /// </summary>
        public static List<string> GetWordPairOrderChoices()
        {
            return ACTLibrary.GetWordPairOrderNames();
        }
    }
}
