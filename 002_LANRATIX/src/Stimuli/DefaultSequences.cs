/*
 * Default sequence type, inheriting all of its behaviour from its base class.
 */
using RALNOFEN.SequenceType;
using RALNOFEN.Parameters;

namespace Stimuli
{
    class DefaultSequences : DefaultSequencesType
    {
    }
}
