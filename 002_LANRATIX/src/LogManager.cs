using System;
using System.Collections.Generic;
using System.Linq;
using LightJson;
using RALNOFEN.IO;
using Stimuli;

// Creates the logs of battery runs and closes them ("clears" them) when a battery, task or user ends.
// The files are JSON lines under LogDirectories.UserPermanentDirectory(<logging name>)
// (UserStagingDirectory for users whose logs are pushed to a server).
public static class LogManager
{
    private static BatteryLog batteryLog;
    private static readonly List<GeneralPartLog> taskLogs = new List<GeneralPartLog>();
    private static readonly Dictionary<int, Action<string, JsonObject>> logMonitors = new Dictionary<int, Action<string, JsonObject>>();
    private static int nextLogMonitorId;

    internal static Func<string> LogDirectory(string loggingName)
    {
        return () => global::Study.RALNOFENScience.PushLogs
            ? LogDirectories.UserStagingDirectory(loggingName)
            : LogDirectories.UserPermanentDirectory(loggingName);
    }

    // The log of the current battery, started on first use
    public static BatteryLog GetBatteryLog()
    {
        return batteryLog ?? (batteryLog = new BatteryLog());
    }

    public static GeneralPartLog CreateGeneralLog(string logType, JsonObject serializedStageInfo, JsonObject serializedScriptContext, JsonObject additionalHeaders = null)
    {
        var headers = new JsonObject();
        if (serializedStageInfo != null)
        {
            headers.Add("Parameters", serializedStageInfo);
        }
        if (serializedScriptContext != null)
        {
            headers.Add("ScriptContext", serializedScriptContext);
        }
        if (additionalHeaders != null)
        {
            foreach (var item in additionalHeaders)
            {
                headers[item.Key] = item.Value;
            }
        }

        var log = new GeneralPartLog(logType, headers);
        taskLogs.Add(log);
        return log;
    }

    // Logs the outcome of a stage that an algorithm controls: its parameters and the script context holding its outputs
    public static void LogControlled(ControlledStageInfo stageInfo, double startTime, JsonObject scriptContext)
    {
        GetBatteryLog().LogJsonObject(stageInfo.GetType().Name, startTime, new JsonObject()
        {
            { "Parameters", stageInfo.Serialize() },
            { "ScriptContext", scriptContext }
        });
    }

    public static void ClearBatteryLogs()
    {
        batteryLog?.CloseFile(false);
        batteryLog = null;
    }

    public static void ClearTaskLogs()
    {
        foreach (var log in taskLogs)
        {
            log.CloseFile(false);
        }
        taskLogs.Clear();
    }

    public static void ClearAllLogs()
    {
        ClearTaskLogs();
        ClearBatteryLogs();
    }

    // A monitor receives (log name, logged object) for every object logged from now on
    public static int RegisterLogMonitor(Action<string, JsonObject> monitor)
    {
        int id = nextLogMonitorId++;
        logMonitors.Add(id, monitor);
        return id;
    }

    public static void UnregisterLogMonitor(int id)
    {
        logMonitors.Remove(id);
    }

    internal static void NotifyLogMonitors(string logName, JsonObject data)
    {
        foreach (var monitor in logMonitors.Values.ToList())
        {
            monitor(logName, data);
        }
    }
}
