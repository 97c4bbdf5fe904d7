/*
 * Produces zeros for a fixed number of samples per channel at a fixed 44100 Hz rate, counting
 * position in interleaved floats.
 */
using System;

namespace RALNOFEN.Audio.Synthesis
{
    // channelSamples samples of silence on each channel
    public class SilenceStream : IBGCStream
    {
        private int position;

        public int Channels { get; }
        public float SamplingRate => 44100f;
        public int ChannelSamples { get; }

        public SilenceStream(int channels, int channelSamples)
        {
            Channels = channels;
            ChannelSamples = channelSamples;
        }

        public int Read(float[] data, int offset, int count)
        {
            // Clears only the part of data it reports as read, so 2 channels of 3 samples give 6
            // zeros and then 0.
            int read = Math.Min(count, ChannelSamples * Channels - position);
            Array.Clear(data, offset, read);
            position += read;
            return read;
        }

        public void Reset()
        {
            position = 0;
        }
    }
}
