/*
 * Gives a min and max frequency range for a given center frequency.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Synthesized
{
    [PropertyGroupTitle("Bandwidth", "")]
    public interface IBandwidth : IPropertyGroup
    {
        (double min, double max) GetRange(double centerFreq);
    }
}
