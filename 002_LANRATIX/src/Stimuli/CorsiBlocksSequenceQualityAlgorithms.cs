/*
 * Offers two choices for where Corsi block sequences come from. The default choice always reports
 * its list as valid. The custom choice keeps one multi-line string and checks or converts it
 * through TryTurnStringIntoSequences on every call.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyChoiceTitle("Default Sequences", "DefaultSequences")]
    public class CorsiBlocksDefaultSequences : CommonPropertyGroup, ICorsiBlocksSequence
    {
        public bool IsValidSequenceList()
        {
            return true;
        }
    }

    [PropertyChoiceTitle("Custom Sequences", "CustomSequences")]
    [MultiLineStringFieldDisplay("CustomSequencesString", "Custom Sequences List", defaultValue: "12\n123\n1234\n12ABC")]
    public partial class CorsiBlocksCustomSequences : CommonPropertyGroup, ICorsiBlocksSequence
    {
        [DisplayInputField("CustomSequencesString")] public string CustomSequencesString { get; set; }

        public bool IsValidSequenceList()
        {
            return TryTurnStringIntoSequences(out _);
        }

        public List<string> GetCustomSequencesList()
        {
            // A string that fails to convert becomes an empty list rather than null.
            if (!TryTurnStringIntoSequences(out var result))
            {
                return new List<string>();
            }

            return result;
        }
    }
}
