using System;

namespace RALNOFEN.Audio.Windowing
{
    public static class WindowExtensions
    {
        // Fades the stream in and out over smoothingSamples per channel at each end, with the rising and falling
        // halves of the window function
        public static IBGCStream Window(this IBGCStream stream, Function function, int smoothingSamples)
        {
            float[] samples = SampleBufferStream.ReadAll(stream);
            int channels = stream.Channels;
            int frames = samples.Length / channels;
            int length = Math.Min(smoothingSamples, frames / 2);
            for (int n = 0; n < length; n++)
            {
                float gain = (float)Value(function, n, 2 * length);
                for (int c = 0; c < channels; c++)
                {
                    samples[n * channels + c] *= gain;
                    samples[(frames - 1 - n) * channels + c] *= gain;
                }
            }
            return new SampleBufferStream(samples, channels, stream.SamplingRate);
        }

        // The value of the window function of the given length at sample n
        private static double Value(Function function, int n, int length)
        {
            double x = 2.0 * Math.PI * n / (length - 1);
            switch (function)
            {
                case Function.BlackmanHarris:
                    return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
                default:
                    throw new ArgumentException($"Unknown window function: {function}");
            }
        }
    }
}
