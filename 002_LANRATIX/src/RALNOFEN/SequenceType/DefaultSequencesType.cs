/*
 * Uses the standard sequences unchanged, so Initialize has nothing to prepare and Sequences is
 * ready at once.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace RALNOFEN.SequenceType
{
    [PropertyChoiceTitle("Default Sequences", "DefaultSequences")]
    public class DefaultSequencesType : SequencesTypeBase
    {
        public override List<List<string>> Sequences => StandardSequences;

        public override void Initialize() { }
    }
}
