/*
 * Editable property group titled Sequences whose implementations report whether their sequence
 * list is valid.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyGroupTitle("Sequences", "")]
    public interface ICorsiBlocksSequence : IPropertyGroup
    {
        bool IsValidSequenceList();
    }
}
