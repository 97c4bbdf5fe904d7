/*
 * Parses CustomSequencesString into a list of sequences through CustomSequencesType; the bool
 * tells whether parsing succeeded.
 */
using System.Collections.Generic;
using RALNOFEN.SequenceType;

namespace Stimuli
{
    public partial class CorsiBlocksCustomSequences
    {
        private bool TryTurnStringIntoSequences(out List<string> result)
        {
            return CustomSequencesType.TryTurnStringIntoSequences(CustomSequencesString, out result);
        }
    }
}
