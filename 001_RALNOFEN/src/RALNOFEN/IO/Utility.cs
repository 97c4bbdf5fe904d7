using System.IO;

namespace RALNOFEN.IO
{
    public static class Utility
    {
        // Moves a file, replacing any file at the destination and creating its folder
        public static void SafeMove(string sourcePath, string destinationPath)
        {
            string directory = Path.GetDirectoryName(destinationPath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            File.Move(sourcePath, destinationPath, true);
        }
    }
}
