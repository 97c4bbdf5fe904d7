/*
 * Holds an interleaved float array and hands it out in order, with position counting floats rather
 * than frames. ReadAll is the shared step by which the stream extensions and windowing turn any
 * IBGCStream into such an array before wrapping the reshaped result in a new SampleBufferStream.
 */
using System;

namespace RALNOFEN.Audio
{
    // An IBGCStream over samples held in memory
    public class SampleBufferStream : IBGCStream
    {
        private readonly float[] samples;
        private int position;

        public int Channels { get; }
        public float SamplingRate { get; }
        public int ChannelSamples => samples.Length / Channels;

        public SampleBufferStream(float[] samples, int channels, float samplingRate)
        {
            this.samples = samples;
            Channels = channels;
            SamplingRate = samplingRate;
        }

        public int Read(float[] data, int offset, int count)
        {
            // Returns 0 once the array is used up, and fewer than count just before that, which is
            // how readers detect the end.
            int read = Math.Min(count, samples.Length - position);
            Array.Copy(samples, position, data, offset, read);
            position += read;
            return read;
        }

        public void Reset()
        {
            position = 0;
        }

        // All the samples of a stream from its start, interleaved
        public static float[] ReadAll(IBGCStream stream)
        {
            // Rewinds first so reading starts at the beginning, and again at the end so the caller
            // gets the stream back at its start.
            stream.Reset();
            var all = new float[stream.ChannelSamples * stream.Channels];
            int total = 0;
            int read;
            // Stops early if the stream runs dry, and floats it did not fill stay zero; for
            // example, a stereo stream reporting 3 channel samples gets a 6-float array.
            while (total < all.Length && (read = stream.Read(all, total, all.Length - total)) > 0)
            {
                total += read;
            }
            stream.Reset();
            return all;
        }
    }
}
