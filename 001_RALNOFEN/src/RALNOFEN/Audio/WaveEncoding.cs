/*
 * Loads a WAVE file into a SampleBufferStream by walking the RIFF chunk list. The fmt chunk sets
 * the format, channel count, rate and sample size, and the first data chunk is turned into floats
 * by Decode, with integer PCM scaled into [-1, 1). Any failure returns false with stream left
 * null, and exceptions are logged to the Unity console instead of being thrown.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace RALNOFEN.Audio
{
    // Reads RIFF WAVE files: integer PCM of 8, 16, 24 or 32 bits, or 32-bit float
    public static class WaveEncoding
    {
        private const int FormatPCM = 1;
        private const int FormatFloat = 3;
        private const int FormatExtensible = 0xFFFE;

        public static bool LoadRALNOFENSimple(string filepath, out SampleBufferStream stream)
        {
            stream = null;
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(filepath)))
                {
                    if (ReadTag(reader) != "RIFF")
                    {
                        return false;
                    }
                    // Skips the RIFF size; the chunk loop relies on the file's own length instead.
                    reader.ReadInt32();
                    if (ReadTag(reader) != "WAVE")
                    {
                        return false;
                    }

                    int format = 0;
                    int channels = 0;
                    int samplingRate = 0;
                    int bitsPerSample = 0;
                    // Each chunk needs an 8-byte header. When fewer bytes remain and no data chunk
                    // has appeared, the method ends with false.
                    while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                    {
                        string tag = ReadTag(reader);
                        int size = reader.ReadInt32();
                        // Chunks are padded to an even size, so a 7-byte chunk is followed by one
                        // pad byte.
                        long next = reader.BaseStream.Position + size + (size & 1);
                        if (tag == "fmt ")
                        {
                            // Masking makes the tag unsigned, so the extensible tag reads as
                            // 0xFFFE rather than a negative number and matches FormatExtensible.
                            format = reader.ReadInt16() & 0xFFFF;
                            channels = reader.ReadInt16();
                            samplingRate = reader.ReadInt32();
                            // Byte rate and block align are skipped; the sample size alone sets
                            // the stride used by Decode.
                            reader.ReadInt32();
                            reader.ReadInt16();
                            bitsPerSample = reader.ReadInt16();
                            // In the extensible layout, the real format code is the first two
                            // bytes of the subformat, after the extension size, the valid bits and
                            // the channel mask.
                            if (format == FormatExtensible && size >= 26)
                            {
                                reader.ReadInt16();
                                reader.ReadInt16();
                                reader.ReadInt32();
                                format = reader.ReadInt16();
                            }
                        }
                        else if (tag == "data")
                        {
                            // A data chunk ahead of any fmt chunk leaves channels at 0 and fails.
                            if (channels <= 0)
                            {
                                return false;
                            }
                            byte[] data = reader.ReadBytes(size);
                            float[] samples = Decode(data, format, bitsPerSample);
                            if (samples == null)
                            {
                                return false;
                            }
                            stream = new SampleBufferStream(samples, channels, samplingRate);
                            return true;
                        }
                        // Jumping to next also skips any fmt bytes not read above.
                        reader.BaseStream.Position = next;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return false;
        }

        private static string ReadTag(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }

        private static float[] Decode(byte[] data, int format, int bitsPerSample)
        {
            // Sample sizes under 8 bits give 0 bytes and fail. Formats other than PCM and float
            // fail too, as do float samples that are not 4 bytes.
            int bytes = bitsPerSample / 8;
            if (bytes == 0 || (format != FormatPCM && format != FormatFloat) || (format == FormatFloat && bytes != 4))
            {
                return null;
            }
            // Trailing bytes short of a whole sample are dropped.
            var samples = new float[data.Length / bytes];
            for (int i = 0; i < samples.Length; i++)
            {
                int at = i * bytes;
                if (format == FormatFloat)
                {
                    samples[i] = BitConverter.ToSingle(data, at);
                    continue;
                }
                switch (bytes)
                {
                    case 1:
                        // 8-bit PCM is unsigned around 128, so 0 gives -1, 128 gives 0 and 255
                        // gives 127/128.
                        samples[i] = (data[at] - 128) / 128f;
                        break;
                    case 2:
                        samples[i] = BitConverter.ToInt16(data, at) / 32768f;
                        break;
                    case 3:
                        // The three little-endian bytes go to the top of an int, and the
                        // arithmetic shift back sign-extends them. For example, bytes FF FF FF
                        // give -1, so the sample is -1/8388608.
                        samples[i] = ((data[at] << 8 | data[at + 1] << 16 | data[at + 2] << 24) >> 8) / 8388608f;
                        break;
                    case 4:
                        samples[i] = BitConverter.ToInt32(data, at) / 2147483648f;
                        break;
                    // Integer samples of 5 or more bytes fail.
                    default:
                        return null;
                }
            }
            return samples;
        }
    }
}
