namespace RALNOFEN.Audio
{
    public static class FrequencyDomain
    {
        // The (fractional) index of frequency among the sampleCount bins of a complex spectrum
        public static double GetComplexFrequencySample(int sampleCount, double frequency, double samplingRate)
        {
            return frequency * sampleCount / samplingRate;
        }
    }
}
