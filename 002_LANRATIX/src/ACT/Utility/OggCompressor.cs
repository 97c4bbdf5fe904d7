/*
 * Encodes float PCM samples as Ogg Vorbis and writes the result to a caller-supplied stream. The
 * constructor sets up variable-bitrate encoding and writes the three header packets.
 * CompressSamples splits interleaved input into one array per channel and feeds the encoder in
 * chunks. Each packet the encoder produces goes into the Ogg stream, and any finished pages are
 * written out. Close marks the end of the stream, drains the remaining packets, forces out the
 * last pages and drops both encoder objects, so any later CompressSamples call throws
 * ObjectDisposedException. The output stream itself is never closed here.
 */
using System;
using System.IO;

namespace ACT.Utility
{
    public class OggCompressor : IDisposable
    {
        /// <summary>
        /// Number of samples per channel handed to the encoder in each WriteData call.
        /// </summary>
        private const int WriteBufferSize = 512;

        private readonly Stream outStream;
        private readonly int numChannels;
        private OggVorbisEncoder.OggStream oggStream;
        private OggVorbisEncoder.ProcessingState processingState;

        public OggCompressor(Stream outStream, int numChannels, int sampleRate, float quality = 0.5f)
        {
            this.outStream = outStream;
            this.numChannels = numChannels;

            OggVorbisEncoder.VorbisInfo vorbisInfo = OggVorbisEncoder.VorbisInfo.InitVariableBitRate(numChannels, sampleRate, quality);

            // A random serial number identifies this logical Ogg stream within the page headers.
            int serial = new Random().Next();
            this.oggStream = new OggVorbisEncoder.OggStream(serial);

            OggVorbisEncoder.HeaderPacketBuilder hpb = new OggVorbisEncoder.HeaderPacketBuilder();
            OggVorbisEncoder.Comments comments = new OggVorbisEncoder.Comments();
            comments.AddTag("ARTIST", "TEST");

            OggVorbisEncoder.OggPacket headerPacket = hpb.BuildInfoPacket(vorbisInfo);
            OggVorbisEncoder.OggPacket commentsPacket = hpb.BuildCommentsPacket(comments);
            OggVorbisEncoder.OggPacket booksPacket = hpb.BuildBooksPacket(vorbisInfo);

            this.oggStream.PacketIn(headerPacket);
            this.oggStream.PacketIn(commentsPacket);
            this.oggStream.PacketIn(booksPacket);

            // A forced flush puts the headers on their own pages, so audio data starts on a fresh
            // page.
            this.FlushPages(true);

            // Created only after the headers have gone out, so audio packets follow the header
            // pages.
            this.processingState = OggVorbisEncoder.ProcessingState.Create(vorbisInfo);
        }

        public void CompressSamples(float[] samples)
        {
            if (null == this.oggStream)
                throw new ObjectDisposedException("OggCompressor");

            float[][] buffer;
            if (this.numChannels == 1)
            {
                // For mono input the caller's array is used directly, without being copied.
                buffer = new float[][] {samples};
            }
            else
            {
                buffer = new float[this.numChannels][];
                // Input is interleaved by frame, so buffer[i][j] = samples[j*channels + i]. Stereo
                // [L0,R0,L1,R1] becomes [L0,L1] and [R0,R1]. Integer division drops a trailing
                // partial frame: 5 stereo samples give 2 per channel.
                int samplesPerChannel = samples.Length / this.numChannels;
                for (int i = 0; i < this.numChannels; ++i)
                {
                    buffer[i] = new float[samplesPerChannel];
                    for (int j = 0; j < samplesPerChannel; ++j)
                        buffer[i][j] = samples[(j * this.numChannels) + i];
                }
            }

            int channelSampleCount = buffer[0].Length;
            // Steps through the channel arrays in 512-sample slices. For example, 1200 samples are
            // written as 512, 512 and 176.
            for (int index = 0; index < channelSampleCount; index += WriteBufferSize)
            {
                int remainingSampleCount = channelSampleCount - index;
                int writeAmount = remainingSampleCount >= WriteBufferSize ? WriteBufferSize : remainingSampleCount;
                this.processingState.WriteData(buffer, writeAmount, index);

                OggVorbisEncoder.OggPacket packet;
                // Drains every packet the encoder has ready after each slice. The Finished check
                // stops the loop once the Ogg stream has been closed.
                while (!this.oggStream.Finished && this.processingState.PacketOut(out packet))
                {
                    this.oggStream.PacketIn(packet);
                    this.FlushPages(false);
                }
            }
        }

        /// <summary>
        /// Writes each completed page as header bytes, then body bytes. With force set, a partly
        /// filled page is also emitted.
        /// </summary>
        private void FlushPages(bool force)
        {
            OggVorbisEncoder.OggPage page;
            while (this.oggStream.PageOut(out page, force))
            {
                this.outStream.Write(page.Header, 0, page.Header.Length);
                this.outStream.Write(page.Body, 0, page.Body.Length);
            }
        }

        public void Close()
        {
            // Clearing processingState and oggStream below makes a second Close, or a Dispose
            // after Close, do nothing.
            if (null != this.processingState)
            {
                this.processingState.WriteEndOfStream();

                OggVorbisEncoder.OggPacket packet;
                while (!this.oggStream.Finished && this.processingState.PacketOut(out packet))
                {
                    this.oggStream.PacketIn(packet);
                    this.FlushPages(false);
                }

                this.processingState = null; // can't write anything else to the stream
            }

            if (null != this.oggStream)
            {
                // Forces out the final, possibly partial page that holds the end-of-stream
                // packets.
                this.FlushPages(true);
                this.oggStream = null;
            }
        }

        public void Dispose()
        {
            this.Close();
        }
    }
}
