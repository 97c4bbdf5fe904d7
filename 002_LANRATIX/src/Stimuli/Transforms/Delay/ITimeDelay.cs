/*
 * Property group returning the delay magnitude as a double time.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms.Delay
{
    [PropertyGroupTitle("Time Delay", "")]
    [PropertyGroupInfo("The magnitude of the time delay.")]
    public interface ITimeDelay : IPropertyGroup
    {
        double GetDelay();
    }
}
