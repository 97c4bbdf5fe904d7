namespace RALNOFEN.Audio
{
    // A stream of audio samples, interleaved by channel
    public interface IBGCStream
    {
        int Channels { get; }

        float SamplingRate { get; }

        // Samples per channel
        int ChannelSamples { get; }

        // Reads up to count interleaved samples into data from offset; returns the number read (0 at the end)
        int Read(float[] data, int offset, int count);

        // Rewinds the stream to its start
        void Reset();
    }
}
