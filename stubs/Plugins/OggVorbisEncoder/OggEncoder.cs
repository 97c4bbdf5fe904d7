// Stand-in for the OggVorbisEncoder library: Ogg page framing of header packets and of the samples handed in as 16-bit PCM (no Vorbis coding).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace OggVorbisEncoder
{
    public sealed class VorbisInfo
    {
        internal int Channels, SampleRate;
        internal float Quality;

        /// <summary>
        /// Only stores the arguments, whereas the library also builds its encoder settings from the
        /// channel count, rate and quality.
        /// </summary>
        public static VorbisInfo InitVariableBitRate(int channels, int sampleRate, float baseQuality) =>
            new VorbisInfo { Channels = channels, SampleRate = sampleRate, Quality = baseQuality };
    }

    public sealed class Comments
    {
        internal readonly List<string> Tags = new List<string>();
        public void AddTag(string tag, string contents) => Tags.Add(tag + "=" + contents);
    }

    public sealed class OggPacket
    {
        internal OggPacket(byte[] data, bool endOfStream, long granulePosition)
        {
            PacketData = data;
            EndOfStream = endOfStream;
            GranulePosition = granulePosition;
        }

        internal readonly byte[] PacketData;
        internal readonly bool EndOfStream;
        internal readonly long GranulePosition;
    }

    public sealed class OggPage
    {
        internal OggPage(byte[] header, byte[] body) { Header = header; Body = body; }
        public byte[] Header { get; }
        public byte[] Body { get; }
    }

    public sealed class HeaderPacketBuilder
    {
        static BinaryWriter Start(MemoryStream ms, byte type)
        {
            var w = new BinaryWriter(ms);
            w.Write(type);
            w.Write(Encoding.ASCII.GetBytes("vorbis"));
            return w;
        }

        public OggPacket BuildInfoPacket(VorbisInfo info)
        {
            var ms = new MemoryStream();
            var w = Start(ms, 1);
            w.Write(0); w.Write((byte)info.Channels); w.Write(info.SampleRate);
            w.Write(0); w.Write(0); w.Write(0); w.Write((byte)0xB8); w.Write((byte)1);
            return new OggPacket(ms.ToArray(), false, 0);
        }

        public OggPacket BuildCommentsPacket(Comments comments)
        {
            var ms = new MemoryStream();
            var w = Start(ms, 3);
            void Str(string s) { var b = Encoding.UTF8.GetBytes(s); w.Write(b.Length); w.Write(b); }
            Str("UnityStandIn");
            w.Write(comments.Tags.Count);
            foreach (var t in comments.Tags) Str(t);
            w.Write((byte)1);
            return new OggPacket(ms.ToArray(), false, 0);
        }

        /// <summary>
        /// Holds only the packet type, the signature and a framing byte, with none of the
        /// codebooks, modes or mappings that the library writes into this header.
        /// </summary>
        public OggPacket BuildBooksPacket(VorbisInfo info)
        {
            var ms = new MemoryStream();
            Start(ms, 5).Write((byte)1);
            return new OggPacket(ms.ToArray(), false, 0);
        }
    }

    public sealed class ProcessingState
    {
        readonly Queue<OggPacket> packets = new Queue<OggPacket>();
        readonly VorbisInfo info;
        long granule;
        bool ended;

        ProcessingState(VorbisInfo info) { this.info = info; }

        public static ProcessingState Create(VorbisInfo info) => new ProcessingState(info);

        /// <summary>
        /// Each call queues one packet of raw samples at once, with the running sample count as its
        /// granule position, whereas the library queues Vorbis-coded audio packets.
        /// </summary>
        public void WriteData(float[][] data, int length, int readOffset = 0)
        {
            if (ended) throw new InvalidOperationException("End of stream already written.");
            var bytes = new byte[length * info.Channels * 2];
            int k = 0;
            for (int i = 0; i < length; i++)
                for (int c = 0; c < info.Channels; c++)
                {
                    short s = (short)Math.Round(Math.Clamp(data[c][readOffset + i], -1f, 1f) * short.MaxValue);
                    bytes[k++] = (byte)s;
                    bytes[k++] = (byte)(s >> 8);
                }
            granule += length;
            packets.Enqueue(new OggPacket(bytes, false, granule));
        }

        public void WriteEndOfStream()
        {
            if (ended) return;
            ended = true;
            packets.Enqueue(new OggPacket(new byte[0], true, granule));
        }

        public bool PacketOut(out OggPacket packet)
        {
            packet = packets.Count > 0 ? packets.Dequeue() : null;
            return packet != null;
        }
    }

    public sealed class OggStream
    {
        const int PageTarget = 4096;
        readonly int serial;
        readonly List<byte> body = new List<byte>();
        readonly List<byte> lacing = new List<byte>();
        int sequence;
        long granule;
        bool pendingEnd, bosWritten, continued;

        public OggStream(int serialNumber) { serial = serialNumber; }

        public bool Finished { get; private set; }

        public void PacketIn(OggPacket packet)
        {
            if (Finished) return;
            var data = packet.PacketData;
            body.AddRange(data);
            int n = data.Length;
            while (n >= 255) { lacing.Add(255); n -= 255; }
            lacing.Add((byte)n);
            granule = packet.GranulePosition;
            if (packet.EndOfStream) pendingEnd = true;
        }

        public bool PageOut(out OggPage page, bool force)
        {
            page = null;
            if (lacing.Count == 0 || !(force || pendingEnd || body.Count >= PageTarget || lacing.Count >= 255)) return false;
            int segments = Math.Min(lacing.Count, 255), size = 0;
            for (int i = 0; i < segments; i++) size += lacing[i];
            bool last = segments == lacing.Count;
            bool ends = last && pendingEnd;
            var header = new byte[27 + segments];
            Encoding.ASCII.GetBytes("OggS").CopyTo(header, 0);
            header[5] = (byte)((continued ? 1 : 0) | (bosWritten ? 0 : 2) | (ends ? 4 : 0));
            BitConverter.GetBytes(last ? granule : -1L).CopyTo(header, 6);
            BitConverter.GetBytes(serial).CopyTo(header, 14);
            BitConverter.GetBytes(sequence++).CopyTo(header, 18);
            header[26] = (byte)segments;
            for (int i = 0; i < segments; i++) header[27 + i] = lacing[i];
            var pageBody = body.GetRange(0, size).ToArray();
            continued = lacing[segments - 1] == 255;
            lacing.RemoveRange(0, segments);
            body.RemoveRange(0, size);
            BitConverter.GetBytes(Crc(header, pageBody)).CopyTo(header, 22);
            bosWritten = true;
            if (ends) Finished = true;
            page = new OggPage(header, pageBody);
            return true;
        }

        static uint[] table;

        static uint Crc(byte[] header, byte[] pageBody)
        {
            if (table == null)
            {
                var t = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    uint r = i << 24;
                    for (int j = 0; j < 8; j++) r = (r & 0x80000000) != 0 ? (r << 1) ^ 0x04C11DB7 : r << 1;
                    t[i] = r;
                }
                table = t;
            }
            uint crc = 0;
            foreach (var b in header) crc = (crc << 8) ^ table[((crc >> 24) & 0xFF) ^ b];
            foreach (var b in pageBody) crc = (crc << 8) ^ table[((crc >> 24) & 0xFF) ^ b];
            return crc;
        }
    }
}
