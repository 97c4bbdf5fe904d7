/*
 * Turns the entries of one task version folder into resources ready for use. Each file is read
 * into memory and sent by its extension to a handler: PNGs become textures, JSON files are sorted
 * by the jsonType in their header, WAV files go through a processing chain into audio streams, and
 * videos are copied to disk so they can be played by path. Results land in public dictionaries
 * keyed by the file's bare name. The three JSON slots keep the last file seen of each type, and
 * IsReady is set only by Completed.
 */
using LightJson;
using LightJson.Serialization;
using UnityEngine;
using System;
using System.IO.Compression;
using System.Collections.Generic;
using System.Text;
using System.IO;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Windowing;

namespace SimpleStimulusResponse.Task.DataSource.EntryHandler
{
    public class SimpleStimulusResponseVersionEntryHandlerConfig
    {
        public float normalizeVolume;
    }

    public class SimpleStimulusResponseVersionEntryHandler : SimpleStimulusResponseEntryHandlerBase, ISimpleStimulusResponseEntryHandler, ISimpleStimulusResponseVersionDataAccessor
    {
        private readonly SimpleStimulusResponseVersionEntryHandlerConfig config;

        /// <summary>
        /// Keys are entry.Name, which drops the folder path, so two files with the same name in
        /// different subfolders collide and Dictionary.Add throws ArgumentException.
        /// </summary>
        public Dictionary<string, Texture2D> DownloadedImages { get; private set; } = new Dictionary<string, Texture2D>();
        public Dictionary<string, IBGCStream> DownloadedAudio { get; private set; } = new Dictionary<string, IBGCStream>();
        public Dictionary<string, string> DownloadedVideoPaths { get; private set; } = new Dictionary<string, string>();

        public JsonObject TrialsJson { get; private set; }
        public JsonObject ResourcesJson { get; private set; }
        public JsonObject LabelsJson { get; private set; }

        public bool IsReady { get; private set; }

        private const int MONO_SILENT_SAMPLES = 1024;
        /// <summary>
        /// Window length in seconds; HandleWav turns it into samples. For example, 0.020 at 44100
        /// Hz gives (int)882.0 = 882 samples.
        /// </summary>
        private const float WINDOW_DURATION = 0.020f;

        public SimpleStimulusResponseVersionEntryHandler(SimpleStimulusResponseVersionEntryHandlerConfig config) : base()
        {
            this.config = config;
        }

        public override void HandleEntries(IEnumerable<ZipArchiveEntry> entries)
        {
            foreach (var entry in entries)
            {
                // Zip folder entries have names ending in a slash and carry no data, so they are
                // skipped before any read.
                if (entry.FullName.EndsWith("/"))
                    continue; //Ignore folders

                byte[] entryData = ReadFully(entry.Open());

                // Only the extension of entry.Name picks the handler, and the switch is
                // case-sensitive, so a file ending in .PNG falls through to the error branch and
                // is dropped.
                HandleData(entry.Name, entryData);
            }
        }

        private void HandleData(string filename, byte[] data)
        {
            string extension = Path.GetExtension(filename);
            switch (extension)
            {
                case ".png":
                    HandlePng(filename, data);
                    break;
                case ".json":
                    HandleJson(filename, data);
                    break;
                case ".wav":
                    HandleWav(filename, data);
                    break;
                case ".mp4":
                    HandleVideo(filename, data);
                    break;
                case ".wmv":
                    HandleVideo(filename, data);
                    break;
                default:
                    Debug.LogError($@"Unable to handle file extension ""{extension}"" provided in the zip folder.");
                    break;
            }
        }

        private void HandlePng(string filename, byte[] data)
        {
            // LoadImage resizes the texture to match the decoded image, so the initial 4x4 size
            // does not carry through.
            var texture = new Texture2D(4, 4);
            texture.LoadImage(data);
            DownloadedImages.Add(filename, texture);
        }

        private void HandleJson(string filename, byte[] data)
        {
            var text = Encoding.UTF8.GetString(data);
            JsonObject val = (JsonObject)JsonReader.Parse(text);

            // A file with no header object, or a header with no jsonType, is logged and ignored,
            // and the matching property stays unset.
            string jsonType = "";

            if (val.ContainsKey("header"))
            {
                var header = (JsonObject)val["header"];

                if (header.ContainsKey("jsonType"))
                {
                    jsonType = (string)header["jsonType"];
                }
                else
                {
                    Debug.LogError($"Invalid Json file provided. Does not specify a json object type.");
                    return;
                }
            }
            else
            {
                Debug.LogError($"Invalid Json file provided. Does not contain a json object header.");
                return;
            }

            // A later file with the same jsonType replaces an earlier one, so each version keeps
            // one trials, one resources and one labels object.
            switch (jsonType)
            {
                case "trials":
                    TrialsJson = val;
                    break;
                case "resources":
                    ResourcesJson = val;
                    break;
                case "labels":
                    LabelsJson = val;
                    break;
                default:
                    Debug.LogError($"Json file did not provide recognizable json type in file: {filename}.");
                    break;
            }
        }

        private void HandleWav(string filename, byte[] data)
        {
            //The wave loader reads from a file, so the data is written to a temporary file first.
            string path = Path.Combine(Application.temporaryCachePath, Path.GetRandomFileName());
            // The temporary file is deleted on every path through the try: after success, after
            // the loader returns false, and in the catch block.
            File.WriteAllBytes(path, data);

            try
            {
                if (RALNOFEN.Audio.WaveEncoding.LoadRALNOFENSimple(path, out var ralnofenClip))
                {
                    // Each call runs on the result of the one before. RMS is standardized first,
                    // then a Blackman-Harris window of WINDOW_DURATION times the sampling rate is
                    // applied. Next, Center receives MONO_SILENT_SAMPLES for both arguments, and
                    // Normalize applies the configured volume last.
                    IBGCStream stream = ralnofenClip
                        .StandardizeRMS()
                        .Window(Function.BlackmanHarris, (int)(WINDOW_DURATION * ralnofenClip.SamplingRate))
                        .Center(MONO_SILENT_SAMPLES, MONO_SILENT_SAMPLES)
                        .Normalize(config.normalizeVolume);
                    DownloadedAudio.Add(filename, stream);
                }
                else
                {
                    Debug.LogError("Failed to load simple audio clip from temporary file with WaveEncoding");
                }
            }
            catch (Exception e)
            {
                // A load error is logged and that clip is left out of DownloadedAudio, while the
                // rest of the folder keeps loading.
                Debug.LogException(e);
                File.Delete(path);
                return;
            }

            File.Delete(path);
        }

        private void HandleVideo(string filename, byte[] data)
        {
            //AVPro seems to need to play from files.
            string path = Path.Combine(Application.streamingAssetsPath, filename);

            // A file that already exists at the target path is reused as is, so a video whose
            // content changed but whose name stayed the same is not rewritten. The written file
            // stays in streaming assets and is not deleted here.
            if (!File.Exists(path))
            {
                File.WriteAllBytes(path, data);
            }

            // The map holds the on-disk path, not the video data.
            DownloadedVideoPaths.Add(filename, path);
        }

        public override void Completed()
        {
            IsReady = true;
        }
    }
}
