/*
 * Pads an IBGCStream and returns the result, following the given RMS behavior.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    [PropertyGroupTitle("Padding Strategy", "")]
    public interface IPaddingStrategy : IPropertyGroup
    {
        IBGCStream ApplyPadding(IBGCStream inputStream, TransformRMSBehavior rmsBehavior);
    }
}
