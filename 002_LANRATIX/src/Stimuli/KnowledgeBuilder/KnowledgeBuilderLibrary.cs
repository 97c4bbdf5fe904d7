/*
 * Downloads, unpacks and loads a numbered set of Knowledge Builder JPEG images kept under the
 * Modules/KnowledgeBuilderStimuli data subdirectory. DownloadKnowledgeBuilderStimuli fetches one
 * zip archive, empties or creates the directory, extracts into it and deletes the archive,
 * removing everything on failure. GetStimuliAvailable probes for one file to tell whether that has
 * happened. GetKnowledgeBuilderStimuli and FilePathAtIndex then read files named pic plus a
 * zero-padded index. Every path is built from one directory path resolved once and cached in a
 * static field.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using RALNOFEN.IO;
using RALNOFEN.IO.Compression;
using UnityEngine;

namespace Stimuli.KnowledgeBuilder
{
    public static class KnowledgeBuilderLibrary
    {
        private const string BASE_ADDRESS = "https://stimulus-files.example/Images";
        /// <summary>
        /// Size of the sprite array and the count ImageCount reports. Indices run from 0 to 9091,
        /// so the highest file looked up is pic9091.jpg.
        /// </summary>
        private const int MAX_STIMULI_INDEX = 9092;

        private static string knowledgeBuilderModuleDirectory;
        /// <summary>
        /// Resolved on first use and then kept in knowledgeBuilderModuleDirectory for later calls.
        /// </summary>
        private static string KnowledgeBuilderModuleDirectory
        {
            get
            {
                return knowledgeBuilderModuleDirectory ?? (knowledgeBuilderModuleDirectory = RALNOFEN.IO.DataManagement.PathForDataSubDirectory(
                    new string[] { "Modules", "KnowledgeBuilderStimuli" }));
            }
        }

        public static Sprite[] GetKnowledgeBuilderStimuli()
        {
            return GetPreparedData();
        }

        public static async Task DownloadKnowledgeBuilderStimuli()
        {
            var archiveName = KnowledgeBuilderModuleDirectory + Path.DirectorySeparatorChar + "KnowledgeBuilderStimuli.zip";

            // A leftover archive is removed first because the download later opens the file with
            // FileMode.CreateNew, which throws if the file exists.
            if (File.Exists(archiveName))
            {
                File.Delete(archiveName);
            }

            if (!Directory.Exists(KnowledgeBuilderModuleDirectory))
            {
                Directory.CreateDirectory(KnowledgeBuilderModuleDirectory);
            }
            else if (Directory.GetFiles(KnowledgeBuilderModuleDirectory).Length != 0)
            {
                Directory.Delete(KnowledgeBuilderModuleDirectory, true);
                Directory.CreateDirectory(KnowledgeBuilderModuleDirectory);
            }

            var uri = new Uri(BASE_ADDRESS + "/kbpictures.zip");
            try
            {
                using (var client = new HttpClient())
                using (var response = await client.GetAsync(uri))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        using (var fileStream = new FileStream(archiveName, FileMode.CreateNew))
                        {
                            await response.Content.CopyToAsync(fileStream);
                        }
                    }
                    else
                    {
                        // Non-success status codes throw here, and the catch below wraps the error
                        // after removing partial output.
                        throw new System.Net.WebException($"Failed to retrieve Knowledge Builder resource: {response}");
                    }
                }
                if (!File.Exists(archiveName))
                {
                    throw new FileNotFoundException("Downloaded Knowledge Builder archive appears to not exist.");
                }

                // Zip.DecompressFile reports failure by returning false; turning that into an
                // exception sends it through the same cleanup path.
                if (!Zip.DecompressFile(archiveName, KnowledgeBuilderModuleDirectory))
                {
                    throw new Exception($"Unable to unarchive asset: {archiveName}");
                }

                File.Delete(archiveName);
            }
            catch (Exception e)
            {
                // Each cleanup step is guarded separately and only logged, so a failed delete
                // cannot hide the original error. That error is then rethrown as the inner
                // exception.
                if (File.Exists(archiveName))
                {
                    try
                    {
                        File.Delete(archiveName);
                    }
                    catch (Exception x)
                    {
                        Debug.LogException(x);
                    }
                }
                if (Directory.Exists(KnowledgeBuilderModuleDirectory))
                {
                    try
                    {
                        Directory.Delete(KnowledgeBuilderModuleDirectory, true);
                    }
                    catch (Exception x)
                    {
                        Debug.LogException(x);
                    }
                }
                throw new Exception("Failed to acquire Knowledge Builder stimuli", e);
            }
        }

        /// <summary>
        /// Treats the presence of pic0001.jpg alone as proof that the set was downloaded; the other
        /// files are not checked.
        /// </summary>
        public static bool GetStimuliAvailable()
        {
            var path = Path.Combine(KnowledgeBuilderModuleDirectory, "pic0001.jpg");
            return File.Exists(path);
        }

        /// <summary>
        /// Pads the index with zeros to at least four digits: 7 gives pic0007.jpg, 1234 gives
        /// pic1234.jpg, and 12345 keeps all five digits. Any exception yields null instead of a
        /// path.
        /// </summary>
        private static string KnowledgeBuilderFilePath(int fileIndex)
        {
            try
            {
                var picString = "pic" + fileIndex.ToString("D4") + ".jpg";
                return Path.Combine(KnowledgeBuilderModuleDirectory, picString).ToString();
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns null when the file is missing or LoadImage cannot decode it. The 2x2 texture is
        /// only a placeholder that LoadImage resizes to the image. The sprite covers the whole
        /// texture, with its pivot at the bottom-left corner and 100 pixels per unit.
        /// </summary>
        public static Sprite LoadSprite(string FilePath)
        {
            Texture2D texture2D = null;

            if (File.Exists(FilePath))
            {
                //  Load Texture from file 
                byte[] fileData = File.ReadAllBytes(FilePath);
                texture2D = new Texture2D(2, 2);            //Create new "empty" texture
                if (!ImageConversion.LoadImage(texture2D, fileData)) return null;       //Load the imagedata into the texture (size is set automatically)
            }

            if (texture2D == null) return null;

            return Sprite.Create(texture2D, new Rect(0.0f, 0.0f, texture2D.width, texture2D.height), new Vector2(0, 0), 100.0f);
        }

        /// <summary>
        /// Returns the fixed slot count, not how many files exist on disk.
        /// </summary>
        public static int ImageCount()
        {
            return MAX_STIMULI_INDEX;
        }

        /// <summary>
        /// Returns null rather than a path when no file exists for that index.
        /// </summary>
        public static string FilePathAtIndex(int index)
        {
            var wholePath = KnowledgeBuilderFilePath(index);
            return File.Exists(wholePath) ? wholePath : null;
        }

        /// <summary>
        /// Loads every index synchronously, including index 0. Slots whose file is missing or fails
        /// to decode stay null, so callers must expect gaps in the array.
        /// </summary>
        private static Sprite[] GetPreparedData()
        {
            var retSprite = new Sprite[MAX_STIMULI_INDEX];

            for (int i = 0; i < MAX_STIMULI_INDEX; i++)
            {
                var path = KnowledgeBuilderFilePath(i);
                if (File.Exists(path))
                    retSprite[i] = LoadSprite(path);
            }
            return retSprite;
        }
    }
}
