/*
 * Editable property group titled Algorithm whose implementations report whether their settings
 * form valid input.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyGroupTitle("Algorithm", "")]
    public interface ICorsiBlocksAlgorithm : IPropertyGroup
    {
        bool IsValidInput();
    }
}
