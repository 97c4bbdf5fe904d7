/*
 * Downloads one WAV file into the AudioAssessment module folder and loads it as a mono Unity
 * AudioClip. The download clears the folder and fetches the file over HTTP; on any failure it
 * removes what it wrote and throws a wrapping exception. Loading runs from
 * GetAudioAssessmentStimuli through GetPreparedData to LoadAudio, which finds the WAV data chunk
 * and converts it to floats. GetStimuliAvailable checks for the file before loading.
 */
using System;
using System.IO;
using UnityEngine;
using System.Net.Http;
using System.Threading.Tasks;

namespace Stimuli.DichoticSentences
{
    public static class AudioAssessmentLibrary
    {
        #region Constants

        /// <summary>
        /// The download URI is this address with the file name appended.
        /// </summary>
        private const string BASE_ADDRESS = "https://stimulus-files.example/PART/Audio";
        private const int MAX_STIMULI_INDEX = 9092;

        #endregion

        #region Module Paths

        private static string audioAssessmentModuleDirectory;

        /// <summary>
        /// The path is resolved on first use and cached, so later reads reuse the same value.
        /// </summary>
        private static string AudioAssessmentModuleDirectory => audioAssessmentModuleDirectory ?? (audioAssessmentModuleDirectory = RALNOFEN.IO.DataManagement.PathForDataSubDirectory("Modules", "AudioAssessment"));

        #endregion

        #region Actual Module Data Management

        public static AudioClip GetAudioAssessmentStimuli()
        {
            return GetPreparedData();
        }

        /// <summary>
        /// Downloads the module data from a remote server.
        /// </summary>
        public static async Task DownloadAudioAssessmentStimuli()
        {
            // The file is deleted first because the FileStream below opens with CreateNew, which
            // fails if the file already exists.
            string archiveName = Path.Combine(AudioAssessmentModuleDirectory, "SSN_babble_s.wav");

            if (File.Exists(archiveName))
            {
                File.Delete(archiveName);
            }

            if (!Directory.Exists(AudioAssessmentModuleDirectory))
            {
                Directory.CreateDirectory(AudioAssessmentModuleDirectory);
            }
            else if (Directory.GetFiles(AudioAssessmentModuleDirectory).Length > 0)
            {
                // A folder that holds any files is wiped and recreated, which also removes every
                // other file in it.
                Directory.Delete(AudioAssessmentModuleDirectory, true);
                Directory.CreateDirectory(AudioAssessmentModuleDirectory);
            }

            Uri uri = new Uri($"{BASE_ADDRESS}/SSN_babble_s.wav");
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    using (var response = await client.GetAsync(uri))
                    {
                        // A non-success status throws inside the try, so it goes through the same
                        // cleanup and wrapping as other failures.
                        if (!response.IsSuccessStatusCode)
                        {
                            throw new System.Net.WebException($"Failed to retrieve Knowledge Builder resource: {response}");
                        }

                        using (var fileStream = new FileStream(archiveName, FileMode.CreateNew))
                        {
                            await response.Content.CopyToAsync(fileStream);
                        }
                    }
                }

                if (!File.Exists(archiveName))
                {
                    throw new FileNotFoundException("Downloaded Audio Assessment archive appears to not exist.");
                }
            }
            catch (Exception e)
            {
                // Cleanup errors are only logged, so the original failure still surfaces as the
                // inner exception.
                if (File.Exists(archiveName))
                {
                    try
                    {
                        File.Delete(archiveName);
                    }
                    catch (Exception deletionException)
                    {
                        UnityEngine.Debug.LogException(deletionException);
                    }
                }
                // The whole module folder is removed here, not only the partial file.
                if (Directory.Exists(AudioAssessmentModuleDirectory))
                {
                    try
                    {
                        Directory.Delete(AudioAssessmentModuleDirectory, true);
                    }
                    catch (Exception deletionException)
                    {
                        UnityEngine.Debug.LogException(deletionException);
                    }
                }

                throw new Exception("Failed to acquire Knowledge Builder stimuli", e);
            }
        }

        public static bool GetStimuliAvailable()
        {
            return File.Exists(Path.Combine(AudioAssessmentModuleDirectory, "SSN_babble_s.wav"));
        }

        public static AudioClip LoadAudio(string FilePath)
        {
            // The clip stays null when the file is missing, so callers get null rather than an
            // exception.
            AudioClip myClip = null;

            // Verify file exists
            if(File.Exists(FilePath))  
            {
                // Read file into a byte array
                // Convert byte array to float array
                // Load audio clip using float array
                byte[] bytes = File.ReadAllBytes(FilePath);
                // If no data chunk is found, the offset is 0 and the length is the whole file, so
                // header bytes are read as samples.
                int dataOffset = FindDataChunk(bytes, out int dataLength);
                byte[] data = new byte[dataLength];
                Array.Copy(bytes, dataOffset, data, 0, dataLength);
                float[] floatArray = ConvertByteToFloat(data);
                // The clip is always one channel at 48000 Hz, whatever the file's format chunk
                // says.
                myClip = AudioClip.Create(FilePath, floatArray.Length, 1, 48000, false);
                myClip.SetData(floatArray, 0);
            }
            return myClip;
        }

        /// <summary>
        /// Walks the RIFF chunks after the 12-byte RIFF/WAVE header. Each chunk has a 4-byte ID and
        /// a little-endian 4-byte size, and an odd size adds one pad byte. Example: a 16-byte fmt
        /// chunk at offset 12 moves the offset to 36; a data chunk there returns 44, with length
        /// min(size, file length − 44).
        /// </summary>
        private static int FindDataChunk(byte[] bytes, out int length)
        {
            int offset = 12;
            while (offset + 8 <= bytes.Length)
            {
                int size = bytes[offset + 4] | (bytes[offset + 5] << 8) | (bytes[offset + 6] << 16) | (bytes[offset + 7] << 24);
                if (bytes[offset] == 'd' && bytes[offset + 1] == 'a' && bytes[offset + 2] == 't' && bytes[offset + 3] == 'a')
                {
                    length = Math.Min(size, bytes.Length - offset - 8);
                    return offset + 8;
                }
                offset += 8 + size + (size & 1);
            }
            length = bytes.Length;
            return 0;
        }

        private static float[] ConvertByteToFloat(byte[] array) 
        {
            // Every 4 bytes are read as one signed 32-bit sample, and a trailing remainder of 1 to
            // 3 bytes is dropped.
            float[] floatArr = new float[array.Length / 4];
            for (int i=0; i<floatArr.Length; i++) 
            {
                // On big-endian hosts the bytes are reversed in place, which changes the caller's
                // array.
                if (!BitConverter.IsLittleEndian) 
                    Array.Reverse(array, i*4, 4);
                // Dividing by 2^31 maps the int range to [-1, 1). For example, 0x40000000 becomes
                // 0.5.
                floatArr[i] = BitConverter.ToInt32(array, i*4) / (float)0x80000000;
            }
            return floatArr;
        }

        /// <summary>
        /// Returns the number of stimuli in the Knowledge Builder set.
        /// </summary>
        public static int ImageCount()
        {
            // This returns the constant unchanged; nothing here counts files.
            return MAX_STIMULI_INDEX;
        }

        /// <summary>
        /// Returns a reference to the AudioClips for speech in noise. 
        /// </summary>
        private static AudioClip GetPreparedData()
        {
            return LoadAudio(Path.Combine(AudioAssessmentModuleDirectory, "SSN_babble_s.wav"));
        }

        #endregion
    }
}
