using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // Shows words one at a time; the participant answers whether each was in the learned list
    [PropertyChoiceTitle("Word List: Recognition", "WordListRecognition")]
    [PropertyChoiceInfo("Asks, for each word, whether it was in the list")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word List Recognition")]
    [StringDropdownDisplay(nameof(WordOrder), "Word Order", nameof(GetWordOrderChoices))]
    public class WordListRecognitionStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(WordOrder))] public string WordOrder { get; set; }

        // The words shown when WordOrder is Custom; IsCorrect marks those that were in the list
        [PropertyGroupList("Words", removable: true)]
        public List<WordListRecognitionWordElement> Words { get; set; }

        public override string DisplayStageTypeText => "Word List Recognition";

        public static List<string> GetWordOrderChoices()
        {
            return System.Enum.GetNames(typeof(RecognitionWordOrderType)).ToList();
        }
    }

    [PropertyGroupTitle("Recognition Word")]
    [StringFieldDisplay(nameof(Word), "Word", "")]
    [BoolDisplay(nameof(IsCorrect), "Was in the List", false)]
    public class WordListRecognitionWordElement : CommonPropertyGroup
    {
        [DisplayInputField(nameof(Word))] public string Word { get; set; }
        [DisplayInputField(nameof(IsCorrect))] public bool IsCorrect { get; set; }
    }
}
