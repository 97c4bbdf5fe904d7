/*
 * Chains IBGCStreams into one by reading each until it returns 0 and then moving to the next.
 * current is the index of the part being read, and Reset rewinds it and every part.
 */
using System.Linq;

namespace RALNOFEN.Audio
{
    // Plays the streams one after the other (they share the first stream's channels and sampling rate)
    public class StreamConcatenator : IBGCStream
    {
        private readonly IBGCStream[] streams;
        private int current;

        public int Channels => streams[0].Channels;
        public float SamplingRate => streams[0].SamplingRate;
        public int ChannelSamples => streams.Sum(stream => stream.ChannelSamples);

        public StreamConcatenator(IBGCStream[] streams)
        {
            this.streams = streams;
        }

        public int Read(float[] data, int offset, int count)
        {
            int total = 0;
            // A short read does not advance current; only a following read of 0 does. With parts
            // of 4 and 6 floats, a request for 8 reads 4, then 0 (current becomes 1), then 4.
            while (total < count && current < streams.Length)
            {
                int read = streams[current].Read(data, offset + total, count - total);
                if (read == 0)
                {
                    current++;
                }
                total += read;
            }
            return total;
        }

        public void Reset()
        {
            current = 0;
            foreach (IBGCStream stream in streams)
            {
                stream.Reset();
            }
        }
    }
}
