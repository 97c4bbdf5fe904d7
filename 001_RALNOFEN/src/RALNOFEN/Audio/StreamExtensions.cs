using System;

namespace RALNOFEN.Audio
{
    public static class StreamExtensions
    {
        // The RMS a standardized stream has, and the level (dB) at which Normalize keeps it
        public const double StandardRMS = 1.0 / 128.0;
        public const double StandardLevel = 80.0;

        // Scales the stream so that the RMS of all its samples is rms (a silent stream stays silent)
        public static IBGCStream StandardizeRMS(this IBGCStream stream, double rms = StandardRMS)
        {
            float[] samples = SampleBufferStream.ReadAll(stream);
            double sum = 0.0;
            foreach (float sample in samples)
            {
                sum += sample * sample;
            }
            double currentRMS = samples.Length == 0 ? 0.0 : Math.Sqrt(sum / samples.Length);
            double factor = currentRMS == 0.0 ? 1.0 : rms / currentRMS;
            return Scale(samples, factor, stream);
        }

        // Scales a standardized stream to a level in dB: StandardLevel keeps it, each 20 dB is a factor of ten
        public static IBGCStream Normalize(this IBGCStream stream, double level)
        {
            float[] samples = SampleBufferStream.ReadAll(stream);
            return Scale(samples, Math.Pow(10.0, (level - StandardLevel) / 20.0), stream);
        }

        // The stream's length in seconds
        public static double Duration(this IBGCStream stream)
        {
            return stream.ChannelSamples / (double)stream.SamplingRate;
        }

        // Pads the stream with preSamples and postSamples of silence per channel
        public static IBGCStream Center(this IBGCStream stream, int preSamples, int postSamples)
        {
            float[] samples = SampleBufferStream.ReadAll(stream);
            var padded = new float[samples.Length + (preSamples + postSamples) * stream.Channels];
            Array.Copy(samples, 0, padded, preSamples * stream.Channels, samples.Length);
            return new SampleBufferStream(padded, stream.Channels, stream.SamplingRate);
        }

        private static IBGCStream Scale(float[] samples, double factor, IBGCStream source)
        {
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = (float)(samples[i] * factor);
            }
            return new SampleBufferStream(samples, source.Channels, source.SamplingRate);
        }
    }
}
