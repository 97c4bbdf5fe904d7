using System.IO;

namespace RALNOFEN.IO
{
    // Log folders of one user (by logging name), created on demand:
    //   <persistentDataPath>/Logs/<user>/Permanent  logs kept on this device
    //   <persistentDataPath>/Logs/<user>/Staging    logs waiting to be uploaded
    public static class LogDirectories
    {
        public const string LogsDirectory = "Logs";
        public const string PermanentDirectory = "Permanent";
        public const string StagingDirectory = "Staging";

        public static string UserPermanentDirectory(string userName)
        {
            return UserDirectory(userName, PermanentDirectory);
        }

        public static string UserStagingDirectory(string userName)
        {
            return UserDirectory(userName, StagingDirectory);
        }

        private static string UserDirectory(string userName, string kind)
        {
            string directory = DataManagement.PathForDataSubDirectory(
                LogsDirectory, FilePath.SanitizeForFilename(userName, "Default"), kind);
            Directory.CreateDirectory(directory);
            return directory;
        }
    }
}
