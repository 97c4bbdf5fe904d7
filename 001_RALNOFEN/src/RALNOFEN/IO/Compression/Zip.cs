/*
 * Unpacks a zip archive into a folder, creating the folder first and overwriting existing files of
 * the same names.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace RALNOFEN.IO.Compression
{
    public static class Zip
    {
        // Extracts the archive into outputDirectory, overwriting files. Returns false on failure.
        public static bool DecompressFile(string archivePath, string outputDirectory)
        {
            try
            {
                Directory.CreateDirectory(outputDirectory);
                ZipFile.ExtractToDirectory(archivePath, outputDirectory, true);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError($"Failed to decompress \"{archivePath}\": {e.Message}");
                return false;
            }
        }
    }
}
