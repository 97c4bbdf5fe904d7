/*
 * Property group returning the modulation amplitude as a double.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms.AmplitudeModulation
{
    [PropertyGroupTitle("Modulation Amplitude", "")]
    [PropertyGroupInfo("The amplitude of modulation.")]
    public interface IModulationAmplitude : IPropertyGroup
    {
        double GetAmplitude();
    }
}
