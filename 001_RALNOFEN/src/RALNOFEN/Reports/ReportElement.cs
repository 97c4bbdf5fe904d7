/*
 * Writes one run's user name, battery name and date as a JSON file under a reports folder for that
 * user, and remembers whether the write worked so that later calls either skip it or try again.
 */
using System;
using System.IO;
using LightJson;
using RALNOFEN.IO;

namespace RALNOFEN.Reports
{
    // The report of one battery run, saved as <persistentDataPath>/Reports/<user>/<battery>_<date>.json
    public class ReportElement
    {
        public string UserName { get; }
        public string BatteryName { get; }
        public DateTime Date { get; }

        /// <summary>
        /// Starts true so the first SaveIfNecessary writes the file, and stays true after a failed
        /// write so a later call retries.
        /// </summary>
        private bool needsSave = true;

        public ReportElement(string userName, string batteryName, DateTime date)
        {
            UserName = userName;
            BatteryName = batteryName;
            Date = date;
        }

        public void SaveIfNecessary()
        {
            if (!needsSave)
            {
                return;
            }

            string directory = IO.DataManagement.PathForDataSubDirectory("Reports", FilePath.SanitizeForFilename(UserName, "_"));
            Directory.CreateDirectory(directory);
            // The stamp goes down to the second, so two runs of the same battery by the same user
            // get the same file name only if they start within the same second.
            string fileName = FilePath.SanitizeForFilename(BatteryName, "Battery") + "_" + Date.ToString("yyyy_MM_dd_HH_mm_ss") + ".json";

            // needsSave becomes false only when WriteJson returns true.
            needsSave = !FileWriter.WriteJson(Path.Combine(directory, fileName), () => new JsonObject()
            {
                { "UserName", UserName },
                { "BatteryName", BatteryName },
                { "Date", Date.ToString("o") }
            });
        }
    }
}
