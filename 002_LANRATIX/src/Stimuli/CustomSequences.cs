/*
 * Custom sequence type whose list field defaults to four sample sequences, one per line.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.SequenceType;

namespace Stimuli
{
    [MultiLineStringFieldDisplay("CustomSequencesString", "Custom Sequences List",
    "12\n123\n1234\n12ABC")]
    class CustomSequences : CustomSequencesType
    {
    }
}
