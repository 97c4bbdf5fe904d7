/*
 * Supplies an audiometric CalibrationSet together with a frequency as a double.
 */
using RALNOFEN.Audio.Audiometry;
using RALNOFEN.Parameters;
using Stimuli.Transforms.Audiometry;

namespace Stimuli.Transforms.Audiometry
{
    [PropertyGroupTitle("Calibration Source", "")]
    public interface ICalibrationSource : IPropertyGroup
    {
        AudiometricCalibration.CalibrationSet GetCalibrationSet();

        double GetFrequency();
    }
}
