using System.Linq;
using LightJson;

namespace RALNOFEN.IO.Logging
{
    // A log of delimited text lines.  The first line is {"Header": {...}} in JSON, naming the delimiter
    // and the column and value mappings of the lines that follow.
    public abstract class Logger
    {
        public const string Extension = ".txt";

        private readonly LogFile logFile;

        public abstract string Name { get; }

        protected Logger(string applicationName, string applicationVersion, string userName, string organization,
            string study, int batteryNumber, int[] fileIndices, bool pushLogs, string delimiter)
        {
            fileIndices = fileIndices ?? new int[0];

            logFile = new LogFile(
                () => pushLogs ? LogDirectories.UserStagingDirectory(userName) : LogDirectories.UserPermanentDirectory(userName),
                () => string.Join("_", new[] { userName, batteryNumber.ToString("000") }
                    .Concat(fileIndices.Select(x => x.ToString("000")))
                    .Concat(new[] { Name })),
                Extension,
                () => new JsonObject()
                {
                    {
                        "Header", new JsonObject()
                        {
                            { "Application", applicationName },
                            { "Version", applicationVersion },
                            { "Log", Name },
                            { "User", userName },
                            { "Organization", organization },
                            { "Study", study },
                            { "Battery", batteryNumber },
                            { "FileIndices", new JsonArray(fileIndices.Select(x => (JsonValue)x).ToArray()) },
                            { "Delimiter", delimiter },
                            { "ColumnMapping", ConstructColumnMapping() },
                            { "ValueMapping", ConstructValueMapping() }
                        }
                    }
                }.ToString());
        }

        // Column names of each kind of line
        protected abstract JsonObject ConstructColumnMapping();

        // Codes that stand for values in the lines
        protected abstract JsonObject ConstructValueMapping();

        protected void PushLine(string line)
        {
            logFile.WriteLine(line);
        }

        // Strings as they are, null as nothing, anything else as JSON
        protected static string JsonValueToString(JsonValue value)
        {
            if (value.IsNull)
            {
                return "";
            }

            return value.IsString ? (string)value : value.ToString();
        }
    }
}
