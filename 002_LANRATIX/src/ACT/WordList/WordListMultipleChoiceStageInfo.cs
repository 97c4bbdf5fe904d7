/*
 * Declares the settings of the multiple-choice stage: its title, its instructions, where the
 * questions JSON is found and a practice flag. The questions themselves are not held here.
 */
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // Asks the questions of a JSON file ({"words": [{"prompt", "correct", "choices": [...]}]}), one answer button per choice
    [PropertyChoiceTitle("Word List: Multiple Choice", "WordListMultipleChoice")]
    [PropertyChoiceInfo("Asks multiple choice questions read from a JSON file")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word List Multiple Choice")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Multiple Choice")]
    [MultiLineStringFieldDisplay(nameof(InstructionsText), "Instructions Text", "")]
    [StringFieldDisplay(nameof(WordsJsonURL), "Questions JSON URL", "")]
    [BoolDisplay(nameof(Practice), "Practice (shows the correct answer after a wrong one)", false)]
    public class WordListMultipleChoiceStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))] public string TitleText { get; set; }
        [DisplayInputField(nameof(InstructionsText))] public string InstructionsText { get; set; }
        /// <summary>
        /// Stored as plain text; nothing here checks that it is a valid address or that the file it
        /// names has the expected shape.
        /// </summary>
        [DisplayInputField(nameof(WordsJsonURL))] public string WordsJsonURL { get; set; }
        [DisplayInputField(nameof(Practice))] public bool Practice { get; set; }

        public override string DisplayStageTypeText => "Word List Multiple Choice";
    }
}
