using LightJson;
using RALNOFEN.IO.Logging;
using RALNOFEN.Users;
using RALNOFEN.Utility;

// The log of one battery run: one JSON line per logged stage result, in the user's log folder,
// named <user>_<battery>_Battery_<date>.jsonl
public class BatteryLog : JsonLogger
{
    public BatteryLog()
        : base(LogManager.LogDirectory(PlayerData.LoggingName),
            StandardFilenamePrefix("Battery"),
            StandardMetadata(ApplicationData.Name, ApplicationData.Version, "Battery"))
    {
    }

    public void LogJsonObject(string logName, double startTime, JsonObject data)
    {
        WriteJsonObject(new JsonObject()
        {
            { "Log", logName },
            { "Run", SettingsMenu.RunNumber },
            { "StartTime", startTime },
            { "EndTime", Epoch.Time },
            { "Data", data }
        });
        LogManager.NotifyLogMonitors(logName, data);
    }
}
