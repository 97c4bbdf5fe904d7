// Stands for the absent audiometric calibration of the Pod device: the measured calibration sets are made on the
// device and are not part of this program. The stand-in assumes a flat response: every frequency plays at
// ReferenceLevelSPL with no attenuation, so presenting a level takes (ReferenceLevelSPL - level) dB of attenuation.
using RALNOFEN.Audio;

namespace RALNOFEN.Audio.Audiometry
{
    public static class AudiometricCalibration
    {
        public enum Source
        {
            HEARO
        }

        public enum CalibrationSet
        {
            Pod_Measured
        }

        public const double ReferenceLevelSPL = 100.0;

        // A measured level that differs from the expected one by this much (dB) or more is a calibration error
        public const double CalibrationErrorThreshold = 3.0;

        public static double EstimateAttenuation(Source source, CalibrationSet calibrationSet, double frequency,
            double levelSPL, AudioChannel channel = AudioChannel.Left)
        {
            return ReferenceLevelSPL - levelSPL;
        }

        public static double GetOscillatorAttenuation(double levelSPL, double frequency, AudioChannel channel, Source source)
        {
            return ReferenceLevelSPL - levelSPL;
        }

        public static double GetCalibrationErrorThreshold()
        {
            return CalibrationErrorThreshold;
        }
    }
}
