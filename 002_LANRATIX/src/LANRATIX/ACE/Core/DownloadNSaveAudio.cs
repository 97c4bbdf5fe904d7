/*
 * The shared instance is made on first use of Get, and GetClip reads its clip table, so every name
 * gives null until LoadLang has run for a language with readable files. LoadLang empties the table
 * first and passes each file in the language folder to LoadClip, which picks a decoder by
 * extension. Each clip is keyed by its file name without extension, so of two files differing only
 * in extension, the one read later wins. The event fires even when the folder is missing, with the
 * table left empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NVorbis;
using UnityEngine;
using UnityEngine.Events;

namespace LANRATIX.ACE.Core
{
    /// <summary>
    /// The voice-overs of the languages other than English (English ones are in Resources). They are the audio files
    /// saved on this device under persistentDataPath/Voiceovers/&lt;language code&gt;/, one per clip, named after the clip
    /// (.ogg or .wav); nothing is downloaded. <see cref="LoadLang"/> loads a language's clips and then fires
    /// <see cref="onDownloadVoiceOver"/>.
    /// </summary>
    public class DownloadNSaveAudio
    {
        private const string VoiceoversFolder = "Voiceovers";

        private static DownloadNSaveAudio _instance;

        private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

        public UnityEvent onDownloadVoiceOver = new UnityEvent();

        public static DownloadNSaveAudio Get
        {
            get { return _instance ?? (_instance = new DownloadNSaveAudio()); }
        }

        /// <summary>
        /// The clip of that name in the loaded language, or null.
        /// </summary>
        public static AudioClip GetClip(string clipName)
        {
            AudioClip clip;
            return Get._clips.TryGetValue(clipName, out clip) ? clip : null;
        }

        /// <summary>
        /// Maps a language name to its folder code; English and any name not listed give "en".
        /// </summary>
        public string LangToIso(string language)
        {
            switch (language)
            {
                case "Spanish": return "es";
                case "French": return "fr";
                case "Russian": return "ru";
                case "Latvian": return "lv";
                case "Hebrew": return "he";
                case "German": return "de";
                case "Chinese": return "zh";
                default: return "en";
            }
        }

        public void LoadLang(string iso)
        {
            _clips.Clear();
            string folder = Path.Combine(Application.persistentDataPath, VoiceoversFolder, iso);
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    AudioClip clip = LoadClip(file);
                    if (clip != null)
                    {
                        _clips[clip.name] = clip;
                    }
                }
            }

            onDownloadVoiceOver.Invoke();
        }

        /// <summary>
        /// Returns null with no warning for any other extension, and null with a warning when
        /// decoding throws, so one bad file does not stop LoadLang.
        /// </summary>
        private static AudioClip LoadClip(string file)
        {
            string clipName = Path.GetFileNameWithoutExtension(file);
            string extension = Path.GetExtension(file).ToLowerInvariant();
            try
            {
                if (extension == ".ogg")
                {
                    return LoadOgg(file, clipName);
                }

                if (extension == ".wav")
                {
                    return LoadWav(file, clipName);
                }
            }
            catch (Exception e)
            {
                DebugX.LogWarning(string.Format("Voiceover {0} could not be read: {1}", file, e.Message));
            }

            return null;
        }

        private static AudioClip LoadOgg(string file, string clipName)
        {
            using (var reader = new VorbisReader(file))
            {
                var samples = new List<float>();
                // The buffer holds 4096 frames of interleaved samples, 8192 floats for stereo;
                // reading ends at the first read returning 0.
                var buffer = new float[4096 * reader.Channels];
                int read;
                while ((read = reader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < read; i++)
                    {
                        samples.Add(buffer[i]);
                    }
                }

                // All decoded samples are copied out of the list into one array for the clip.
                return CreateClip(clipName, samples.ToArray(), reader.Channels, reader.SampleRate);
            }
        }

        // PCM WAV, 16 bits per sample.
        private static AudioClip LoadWav(string file, string clipName)
        {
            using (var reader = new BinaryReader(File.OpenRead(file)))
            {
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                {
                    throw new InvalidDataException("not a RIFF file");
                }

                // Skips the RIFF size; chunk sizes and the stream length bound the read instead.
                reader.ReadInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                {
                    throw new InvalidDataException("not a WAVE file");
                }

                int channels = 0, sampleRate = 0, bitsPerSample = 0;
                // A chunk header needs 8 bytes: 4 for the ID and 4 for the size.
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    // Chunks are padded to an even size, so a 5-byte chunk is followed by the next
                    // one 6 bytes later.
                    long next = reader.BaseStream.Position + size + (size & 1);
                    if (chunk == "fmt ")
                    {
                        // The format code is skipped unread; only bit depth and channel count are
                        // checked below.
                        reader.ReadInt16();
                        channels = reader.ReadInt16();
                        sampleRate = reader.ReadInt32();
                        // Skips the byte rate and then the block align.
                        reader.ReadInt32();
                        reader.ReadInt16();
                        // Any bytes of a longer fmt chunk after this are skipped by the jump to
                        // next.
                        bitsPerSample = reader.ReadInt16();
                    }
                    else if (chunk == "data")
                    {
                        // The fmt chunk must come before data; otherwise bitsPerSample is still 0
                        // and the file is rejected.
                        if (bitsPerSample != 16 || channels <= 0)
                        {
                            throw new InvalidDataException("only 16-bit PCM is read");
                        }

                        // Two bytes per sample: a 44100-byte chunk gives 22050 samples,
                        // interleaved across channels.
                        var samples = new float[size / 2];
                        for (int i = 0; i < samples.Length; i++)
                        {
                            // BinaryReader reads little-endian, as WAV stores it; dividing by
                            // 32768 maps -32768 to -1 and 32767 to just under 1.
                            samples[i] = reader.ReadInt16() / 32768f;
                        }

                        // Only the first data chunk is read.
                        return CreateClip(clipName, samples, channels, sampleRate);
                    }

                    reader.BaseStream.Position = next;
                }

                throw new InvalidDataException("no data chunk");
            }
        }

        private static AudioClip CreateClip(string clipName, float[] samples, int channels, int sampleRate)
        {
            // Unity's length is in frames per channel: 1000 stereo samples give 500 frames; the
            // clip is not streamed.
            AudioClip clip = AudioClip.Create(clipName, samples.Length / channels, channels, sampleRate, false);
            clip.SetData(samples, 0);
            return clip;
        }
    }
}
