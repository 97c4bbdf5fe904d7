/*
 * Writes JSON-lines logs into the current user's permanent log folder. Builder gathers a header
 * object and a filename prefix, Build creates the logger, and each WriteJsonObject appends one
 * line through a LogFile that opens its file on first use. The header line is generated only when
 * that file is first opened, from the same Headers object the Builder filled, so headers changed
 * before the first write still appear. CloseFile ends the file, and a later write reopens it.
 */
using System;
using System.Linq;
using LightJson;
using RALNOFEN.Users;

namespace RALNOFEN.IO.Logging
{
    // A log of JSON lines: the first line is {"Header": {...}}, then one JSON object per line
    public class JsonLogger
    {
        public const string Extension = ".jsonl";

        private readonly LogFile logFile;

        public string FilenamePrefix { get; }
        public JsonObject Headers { get; }

        /// <summary>
        /// Protected, so instances come from Builder.Build or from subclasses.
        /// </summary>
        protected JsonLogger(Func<string> directory, string filenamePrefix, JsonObject headers)
        {
            FilenamePrefix = filenamePrefix;
            Headers = headers;
            logFile = new LogFile(directory, () => FilenamePrefix, Extension,
                () => new JsonObject() { { "Header", Headers } }.ToString());
        }

        public void WriteJsonObject(JsonObject jsonObject)
        {
            logFile.WriteLine(jsonObject.ToString());
        }

        // push: upload the file now.  No caller asks for it and this program has no uploader:
        // a log meant for upload stays in the user's staging folder.
        public void CloseFile(bool push)
        {
            // The push flag is ignored. Closing a logger that wrote nothing still creates a file
            // holding only its header.
            logFile.Close();
        }

        // The metadata every log of this program carries
        public static JsonObject StandardMetadata(string applicationName, string applicationVersion, string logName)
        {
            // Values are read when this is called, so Date, in round-trip format, marks when the
            // metadata was requested rather than when the file opens.
            return new JsonObject()
            {
                { "Application", applicationName },
                { "Version", applicationVersion },
                { "Log", logName },
                { "User", PlayerData.LoggingName },
                { "Organization", global::Study.RALNOFENScience.Organization },
                { "Study", global::Study.RALNOFENScience.Study },
                { "Battery", SettingsMenu.BatteryNumber },
                { "Date", DateTime.Now.ToString("o") }
            };
        }

        // <user>_<battery>_<indices>_<name>, as the other files of a battery are named
        public static string StandardFilenamePrefix(string logName, params int[] fileIndices)
        {
            // For user u1, battery 7, indices 2 and 15 and log Trial, this gives
            // u1_007_002_015_Trial; LogFile then adds a timestamp and the extension.
            return string.Join("_", new[] { PlayerData.LoggingName, SettingsMenu.BatteryNumber.ToString("000") }
                .Concat(fileIndices.Select(x => x.ToString("000")))
                .Concat(new[] { logName }));
        }

        public class Builder
        {
            private readonly string applicationName;
            private readonly string applicationVersion;
            private string logName = "Log";
            private int[] fileIndices = new int[0];
            private readonly JsonObject headers = new JsonObject();

            public Builder(string applicationName, string applicationVersion)
            {
                this.applicationName = applicationName;
                this.applicationVersion = applicationVersion;
            }

            /// <summary>
            /// Copies the metadata over any headers with the same keys, so call it before
            /// SetAdditionalHeader to keep custom values under those keys.
            /// </summary>
            public Builder SetStandardMetadata(string logName)
            {
                this.logName = logName;
                foreach (var item in StandardMetadata(applicationName, applicationVersion, logName))
                {
                    headers[item.Key] = item.Value;
                }

                return this;
            }

            public Builder SetFileIndices(int[] fileIndices)
            {
                // null means no indices.
                this.fileIndices = fileIndices ?? new int[0];
                return this;
            }

            public Builder SetAdditionalHeader(string key, JsonValue value)
            {
                headers[key] = value;
                return this;
            }

            // The log goes to the user's permanent log folder
            public JsonLogger Build()
            {
                // The user name and prefix are fixed here, so the folder belongs to this user even
                // if the logging name changes before the first write. The headers object itself is
                // handed over, so later Set calls on this builder still change the header until
                // the file opens.
                string userName = PlayerData.LoggingName;
                return new JsonLogger(() => LogDirectories.UserPermanentDirectory(userName),
                    StandardFilenamePrefix(logName, fileIndices), headers);
            }
        }
    }
}
