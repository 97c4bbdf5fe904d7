/*
 * Declares the settings of the show-words stage. These are a word order chosen by name, a show
 * time and a blank time per word in milliseconds, whether words advance on their own, and the
 * stage's own word entries.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // Shows the words to learn one at a time, in a fixed order of WordListPicker or the stage's own words
    [PropertyChoiceTitle("Word List: Show Words", "WordListShowWords")]
    [PropertyChoiceInfo("Shows a list of words to remember, one at a time")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word List Show Words")]
    [StringDropdownDisplay(nameof(WordOrder), "Word Order", nameof(GetWordOrderChoices))]
    [DoubleFieldDisplay(nameof(WordShowTime), "Word Show Time", 2000, min: 0, units: "ms")]
    [DoubleFieldDisplay(nameof(WordBlankTime), "Blank Time Between Words", 0, min: 0, units: "ms")]
    [BoolDisplay(nameof(AutoProgress), "Advance Without Next Button", true)]
    public class WordListShowWordsStageInfo : WordListBaseStageInfo
    {
        /// <summary>
        /// Stores the enum name as text, for example "Order2" or "Custom", as offered by
        /// GetWordOrderChoices.
        /// </summary>
        [DisplayInputField(nameof(WordOrder))] public string WordOrder { get; set; }
        [DisplayInputField(nameof(WordShowTime))] public double WordShowTime { get; set; }
        /// <summary>
        /// Milliseconds between words, default 0 for no gap.
        /// </summary>
        [DisplayInputField(nameof(WordBlankTime))] public double WordBlankTime { get; set; }
        [DisplayInputField(nameof(AutoProgress))] public bool AutoProgress { get; set; }

        // The words shown when WordOrder is Custom
        [PropertyGroupList("Words", removable: true)]
        public List<WordListWordElement> Words { get; set; }

        public override string DisplayStageTypeText => "Word List Show Words";

        public static List<string> GetWordOrderChoices()
        {
            // Enum.GetNames lists the names in value order, here Order1, Order2, Order3, Custom,
            // so the dropdown shows them in that order.
            return System.Enum.GetNames(typeof(WordOrderType)).ToList();
        }
    }

    [PropertyGroupTitle("Word")]
    [StringFieldDisplay(nameof(Word), "Word", "")]
    public class WordListWordElement : CommonPropertyGroup
    {
        [DisplayInputField(nameof(Word))] public string Word { get; set; }
    }
}
