/*
 * The base logger gets the user's log folder, a prefix built from the part name and current run
 * number, and headers that BuildHeaders makes before the constructor body runs. LogJsonObject
 * writes each object and then hands it to the log monitors under the part name.
 */
using LightJson;
using RALNOFEN.IO.Logging;
using RALNOFEN.Users;

// The log of one part of a battery stage (a task's trials, actions...): JSON lines in the user's log folder,
// named <user>_<battery>_<run>_<part>_<date>.jsonl
public class GeneralPartLog : JsonLogger
{
    public string PartName { get; }

    public GeneralPartLog(string partName, JsonObject additionalHeaders)
        : base(LogManager.LogDirectory(PlayerData.LoggingName),
            StandardFilenamePrefix(partName, SettingsMenu.RunNumber),
            BuildHeaders(partName, additionalHeaders))
    {
        PartName = partName;
    }

    private static JsonObject BuildHeaders(string partName, JsonObject additionalHeaders)
    {
        JsonObject headers = StandardMetadata(ApplicationData.Name, ApplicationData.Version, partName);
        headers.Add("Run", SettingsMenu.RunNumber);
        if (additionalHeaders != null)
        {
            foreach (var item in additionalHeaders)
            {
                // An extra header replaces a standard one with the same key, Run included.
                headers[item.Key] = item.Value;
            }
        }

        return headers;
    }

    public void LogJsonObject(JsonObject jsonObject)
    {
        WriteJsonObject(jsonObject);
        LogManager.NotifyLogMonitors(PartName, jsonObject);
    }
}
