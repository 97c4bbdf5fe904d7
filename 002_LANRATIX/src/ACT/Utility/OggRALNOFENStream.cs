/*
 * Decodes an Ogg Vorbis stream with NVorbis and serves its interleaved float samples through the
 * RALNOFENStream interface. Decoded data passes through one reusable buffer, tracked by a read
 * cursor, a count of unread floats and a running position. The constructor opens the reader and
 * sizes the buffer. When no per-channel RMS values are supplied, it first decodes the whole stream
 * once to compute them and then rewinds. Read and ReadNextSample drain the same buffer and refill
 * it from the reader. Seek either skips forward inside the buffer or repositions the reader. If
 * opening or decoding fails, the reader stays null, the properties fall back to 1 channel, 0
 * samples and 44100 Hz, and Read returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Mathematics;
using NVorbis;
using UnityEngine;

namespace ACT.Utility
{
    class OggRALNOFENStream : RALNOFENStream
    {
        private readonly VorbisReader vorbisReader;
        private int position;

        private readonly float[] buffer;
        private int bufferPosition;
        private int bufferAvailable;

        private readonly double[] channelRMS;

        IEnumerable<PresentationConstraints> presentationConstraints;

        public override int Channels => this.vorbisReader?.Channels ?? 1;
        /// <summary>
        /// The reader reports frames per channel; multiplying by Channels gives the interleaved
        /// float count, so 1000 stereo frames give 2000.
        /// </summary>
        public override int TotalSamples => (int)(this.vorbisReader?.TotalSamples ?? 0) * this.Channels;
        public override int ChannelSamples => this.TotalSamples / this.Channels;
        public override float SamplingRate => this.vorbisReader?.SampleRate ?? 44100.0f;

        public OggRALNOFENStream(System.IO.Stream stream, bool closeOnDispose = true)
                : this(stream, null, closeOnDispose)
        {
        }

        public OggRALNOFENStream(System.IO.Stream stream, double[] channelRMS,
                bool closeOnDispose = true)
        {
            if (null == stream)
            {
                Debug.LogError("Stream is null!");
                return;
            }

            try
            {
                this.vorbisReader = new VorbisReader(stream, closeOnDispose);

                int channels = this.Channels;
                // Half a second of interleaved samples, rounded up to a whole number of frames.
                // For example, 3 channels at 44101 Hz give 66151, which is padded by 2 to 66153.
                int bufferSize = (channels * this.vorbisReader.SampleRate) / 2;
                if (bufferSize % channels != 0)
                    bufferSize += channels - (bufferSize % channels);
                int totalSamples = (int)this.vorbisReader.TotalSamples;
                // Capped at the reader's TotalSamples, so short files don't allocate a full
                // half-second buffer.
                this.buffer = new float[bufferSize < totalSamples ? bufferSize : totalSamples];

                if (null == channelRMS)
                {
                    StatsAccumulator[] accumulatedSquaredValues = new StatsAccumulator[channels];
                    for (int i = 0; i < channels; ++i)
                        accumulatedSquaredValues[i] = new StatsAccumulator();

                    int currentRead;
                    // Analysis pass: reads the stream to its end and accumulates each sample's
                    // square per channel, stepping one frame at a time.
                    while ((currentRead = this.vorbisReader.ReadSamples(this.buffer, 0, this.buffer.Length)) > 0)
                    {
                        int sample = 0;
                        while (sample < currentRead)
                        {
                            for (int channel = 0; channel < channels; ++channel)
                            {
                                float currentSample = this.buffer[sample + channel];
                                accumulatedSquaredValues[channel].Append(currentSample * currentSample);
                            }

                            sample += channels;
                        }
                    }

                    // Rewinds after the analysis pass so playback starts from the beginning.
                    this.vorbisReader.SeekTo(0, System.IO.SeekOrigin.Begin);

                    // RMS is the square root of the mean square: samples 0.5 and -0.5 give a mean
                    // of 0.25 and an RMS of 0.5.
                    channelRMS = accumulatedSquaredValues
                            .Select(x => Math.Sqrt(x.Mean))
                            .ToArray();
                }

                this.channelRMS = channelRMS;
            }
            catch (Exception e)
            {
                // Any decode failure is logged and leaves the reader null, so the stream then
                // behaves as empty.
                Debug.LogError(string.Format("Failed to decode vorbis stream: {0}", e));
                this.vorbisReader = null;
            }
        }

        public override IEnumerable<double> GetChannelRMS()
        {
            return this.channelRMS;
        }

        /// <summary>
        /// Built on the first call and cached afterwards: one null constraint per channel.
        /// </summary>
        public override IEnumerable<PresentationConstraints> GetPresentationConstraints()
        {
            return presentationConstraints
                ?? (presentationConstraints = Enumerable
                    .Repeat((PresentationConstraints)null, Channels)
                    .ToArray());
        }

        public bool HasMoreSamples()
        {
            return this.position < this.ChannelSamples;
        }

        /// <summary>
        /// Copies up to count floats into data, serving them from the buffer and refilling it as
        /// needed. It returns how many floats were copied, which is fewer than count only when the
        /// reader runs out.
        /// </summary>
        public override int Read(float[] data, int offset, int count)
        {
            if (null == this.vorbisReader || this.position >= this.TotalSamples)
                return 0;

            int totalSamples = 0;
            while (count > 0)
            {
                // The test is strictly greater, so a request that exactly empties the buffer takes
                // the path below. With 100 available and count 100, the 100 floats are copied, a
                // refill runs, and the loop ends because count is now 0.
                if (this.bufferAvailable > count)
                {
                    Array.Copy(this.buffer, this.bufferPosition, data, offset, count);
                    this.bufferPosition += count;
                    this.bufferAvailable -= count;

                    this.position += count;
                    totalSamples += count;
                    break;
                }

                if (this.bufferAvailable > 0)
                {
                    Array.Copy(this.buffer, this.bufferPosition, data, offset, this.bufferAvailable);
                    offset += this.bufferAvailable;
                    count -= this.bufferAvailable;
                    totalSamples += this.bufferAvailable;
                    this.position += this.bufferAvailable;
                    this.bufferAvailable = 0;
                }

                // A refill of zero means the reader is at its end, which ends the loop with a
                // partial count.
                this.bufferAvailable = this.vorbisReader.ReadSamples(this.buffer, 0, this.buffer.Length);
                this.bufferPosition = 0;
                if (this.bufferAvailable == 0)
                    break;
            }

            return totalSamples;
        }

        /// <summary>
        /// Returns one float and advances the position by one. At the end of the stream it returns
        /// 0.0, which a caller can't tell apart from a real silent sample.
        /// </summary>
        public float ReadNextSample()
        {
            if (this.position == this.TotalSamples)
                return 0.0f;

            if (this.bufferAvailable > 0)
            {
                --this.bufferAvailable;
                ++this.position;
                return this.buffer[this.bufferPosition++];
            }

            this.bufferAvailable = this.vorbisReader.ReadSamples(this.buffer, 0, this.buffer.Length);
            this.bufferPosition = 0;
            if (this.bufferAvailable > 0)
                return this.ReadNextSample();

            return 0.0f;
        }

        public override void Reset()
        {
            this.Seek(0);
        }

        public override void Seek(int newPosition)
        {
            if (null == this.vorbisReader)
                return;

            int distance = newPosition - this.position;
            // A forward seek inside the unread buffer only moves the cursor. For example, at
            // position 100 with 50 unread floats, seeking to 120 skips 20 and leaves 30.
            if (distance >= 0 && distance < this.bufferAvailable)
            {
                this.bufferPosition += distance;
                this.bufferAvailable -= distance;
                this.position += distance;
            }
            else
            {
                // Any other target throws away the buffered data and repositions the reader; the
                // next read then refills.
                this.position = newPosition;
                this.bufferAvailable = 0;
                this.bufferPosition = 0;

                this.vorbisReader.SeekTo(newPosition, System.IO.SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Whether this also closes the source stream depends on the closeOnDispose flag passed to
        /// the reader.
        /// </summary>
        public override void Dispose()
        {
            this.vorbisReader?.Dispose();
        }
    }
}
