/*
 * Property group returning the ITD's time delay magnitude as a double.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms.ITDInjector
{
    [PropertyGroupTitle("Time Delay", "")]
    [PropertyGroupInfo("The magnitude of the time delay.")]
    public interface ITimeDelay : IPropertyGroup
    {
        double GetDelay();
    }
}
