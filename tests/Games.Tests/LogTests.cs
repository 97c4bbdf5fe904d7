/*
 * Writes one entry to a general part log and one to the battery log, then reads both files back
 * line by line as JSON to check where each entry landed. ReadLines finds the one file for a part
 * in the logged-in user's permanent log directory and parses each non-blank line as one object.
 */
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.IO;
using RALNOFEN.Users;
using Xunit;

namespace Games.Tests
{
    public class LogTests : StandInTestBase
    {
        private static JsonObject[] ReadLines(string partName)
        {
            // Single throws when no file name, or more than one, contains the part name, so the
            // test fails instead of reading the wrong log.
            string file = Directory.GetFiles(LogDirectories.UserPermanentDirectory(PlayerData.LoggingName), "*" + partName + "*").Single();
            string text;
            // FileShare.ReadWrite lets the file open even while another handle still has it open
            // for writing.
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }
            return text.Split('\n').Where(l => l.Trim().Length > 0).Select(l => (JsonObject)JsonReader.Parse(l)).ToArray();
        }

        [Fact]
        public void GeneralAndBatteryLogsAreWrittenAsJsonLines()
        {
            GeneralPartLog log = LogManager.CreateGeneralLog("Stroop", new JsonObject { { "Trials", 3 } }, new JsonObject());
            log.LogJsonObject(new JsonObject { { "Event", "Trial" }, { "Correct", true } });
            LogManager.GetBatteryLog().LogJsonObject("Stroop", 1000.0, new JsonObject { { "NumCorrect", 2 } });
            LogManager.ClearAllLogs();

            JsonObject[] general = ReadLines("Stroop");
            Assert.Equal("Trial", (string)general.Last()["Event"]);
            Assert.True((bool)general.Last()["Correct"]);
            JsonObject entry = ReadLines("Battery").Last();
            Assert.Equal("Stroop", (string)entry["Log"]);
            Assert.Equal(2, (int)((JsonObject)entry["Data"])["NumCorrect"]);
        }
    }
}
