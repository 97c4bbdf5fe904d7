/*
 * Turns arbitrary text into a usable file name and finds a file path not yet taken; LogFile names
 * its logs through both.
 */
using System.IO;
using System.Linq;

namespace RALNOFEN.IO
{
    public static class FilePath
    {
        // Characters that no file system on the supported platforms accepts in a file name
        private static readonly char[] invalidFilenameChars =
            Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).Distinct().ToArray();

        /// <summary>
        /// A null name, or one that is empty after replacing and trimming, gives fallbackFilename.
        /// </summary>
        public static string SanitizeForFilename(string filename, string fallbackFilename = "")
        {
            if (filename == null)
            {
                return fallbackFilename;
            }

            // Control and invalid characters become underscores before trimming, so "a/b?" gives
            // "a_b_", while a name of only spaces gives the fallback.
            string sanitized = new string(filename
                .Select(c => char.IsControl(c) || invalidFilenameChars.Contains(c) ? '_' : c)
                .ToArray()).Trim();

            return sanitized.Length == 0 ? fallbackFilename : sanitized;
        }

        // The path itself if no file exists there, otherwise the first free "name_N.ext" beside it
        public static string NextAvailableFilePath(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return filePath;
            }

            string directory = Path.GetDirectoryName(filePath);
            string name = Path.GetFileNameWithoutExtension(filePath);
            string extension = Path.GetExtension(filePath);

            // Has no upper bound and tries name_1.ext, name_2.ext and so on; if log.txt is taken
            // and log_1.txt is free, it returns log_1.txt. Only files are checked, and nothing
            // reserves the returned path.
            for (int index = 1; ; index++)
            {
                string candidate = Path.Combine(directory, $"{name}_{index}{extension}");
                if (!File.Exists(candidate))
                {
                    return candidate;
                }
            }
        }
    }
}
