/*
 * Property group returning the ITD size as a whole number of samples.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms.ITDInjector
{
    [PropertyGroupTitle("Sample Shift", "")]
    [PropertyGroupInfo("The magnitude of the sample shift used to create the ITD.")]
    public interface ISampleShift : IPropertyGroup
    {
        int GetSampleOffset();
    }
}
