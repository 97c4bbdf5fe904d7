using System.Collections.Generic;
using LightJson;

namespace RALNOFEN.Web.RequestModels
{
    // One stage that a MatML session ran: the stage as serialized, and what it logged (log name -> entries).
    // The switchboard chooses the next battery from the runs it is sent.
    public class SwitchboardBatteryRun
    {
        public JsonObject BatteryStage { get; }
        public Dictionary<string, List<JsonObject>> Logs { get; }

        public SwitchboardBatteryRun(JsonObject batteryStage, Dictionary<string, List<JsonObject>> logs)
        {
            BatteryStage = batteryStage;
            Logs = logs;
        }

        public JsonObject ToJsonObject()
        {
            var logs = new JsonObject();
            foreach (var log in Logs)
            {
                var entries = new JsonArray();
                foreach (JsonObject entry in log.Value)
                {
                    entries.Add(entry);
                }
                logs.Add(log.Key, entries);
            }

            return new JsonObject()
            {
                { "BatteryStage", BatteryStage },
                { "Logs", logs }
            };
        }
    }
}
