/*
 * Builds paths under Unity's persistent data folder. Only PathForDataFile with createDirectory set
 * touches the disk, and it creates the folder, not the file.
 */
using System.IO;
using System.Linq;
using UnityEngine;

namespace RALNOFEN.IO
{
    // Paths of the program's data, all under Application.persistentDataPath
    public static class DataManagement
    {
        public static string RootDirectory => Application.persistentDataPath;

        public static string PathForDataDirectory(string dataDirectory)
        {
            return Path.Combine(RootDirectory, dataDirectory);
        }

        public static string PathForDataSubDirectory(params string[] dataDirectories)
        {
            // Puts the root in front of the parts, so (Logs, u1, Permanent) gives
            // root/Logs/u1/Permanent.
            return Path.Combine(new[] { RootDirectory }.Concat(dataDirectories).ToArray());
        }

        public static string PathForDataFile(string dataDirectory, string fileName, bool createDirectory)
        {
            string directory = PathForDataDirectory(dataDirectory);
            if (createDirectory)
            {
                Directory.CreateDirectory(directory);
            }

            return Path.Combine(directory, fileName);
        }
    }
}
