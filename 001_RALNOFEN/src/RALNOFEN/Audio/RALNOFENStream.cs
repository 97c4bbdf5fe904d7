using System.Collections.Generic;

namespace RALNOFEN.Audio
{
    // The base of the streams that decode or compute their samples (see ACT.Utility.OggRALNOFENStream)
    public abstract class RALNOFENStream : IBGCStream
    {
        public abstract int Channels { get; }
        public abstract int TotalSamples { get; }
        public abstract int ChannelSamples { get; }
        public abstract float SamplingRate { get; }

        public abstract int Read(float[] data, int offset, int count);
        public abstract void Reset();
        public abstract void Seek(int position);

        // The RMS of each channel
        public abstract IEnumerable<double> GetChannelRMS();

        // One entry per channel; null where a channel has no constraint
        public abstract IEnumerable<PresentationConstraints> GetPresentationConstraints();

        public virtual void Dispose() { }
    }
}
