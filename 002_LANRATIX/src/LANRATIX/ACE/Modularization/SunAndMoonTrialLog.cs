/*
 * Logs each Sun and Moon trial as one line. The whole trial JsonObject is turned into a string and
 * pushed under a single default column, trialData, with no value mappings. The base constructor
 * receives application, player, study and settings values read when the logger is created, plus a
 * "|" argument.
 */
using LightJson;
using RALNOFEN.IO.Logging;
using RALNOFEN.Users;

namespace LANRATIX.ACE.Modularization
{
    public class SunAndMoonTrialLog : Logger
    {
        protected string taskName;
        public override string Name { get { return taskName + "Trial"; } }

        public SunAndMoonTrialLog() : base(ApplicationData.Name, ApplicationData.Version, PlayerData.LoggingName, Study.RALNOFENScience.Organization, Study.RALNOFENScience.Study, SettingsMenu.BatteryNumber, new[] { SettingsMenu.RunNumber }, Study.RALNOFENScience.PushLogs, "|")
        {
        }

        protected override JsonObject ConstructColumnMapping()
        {
            var columnsMappings = new JsonObject();
            columnsMappings.Add("default", new JsonArray(
                "trialData"
            ));
            return columnsMappings;
        }

        protected override JsonObject ConstructValueMapping()
        {
            var valueMappings = new JsonObject();
            return valueMappings;
        }

        public void LogSunAndMoonTrial(JsonObject trialData)
        {
            PushLine(JsonValueToString(trialData));
        }
    }
}
