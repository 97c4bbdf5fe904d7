// Stands for the absent MatML switchboard server: it keeps each request it is sent in a local folder and answers with
// the batteries it holds for the primer battery, one per request of a session, in order; then with an empty battery.
//   <persistentDataPath>/MatMLSwitchboard/batteries/<primer>/<n>.json   the batteries held (HoldBatteries)
//   <persistentDataPath>/MatMLSwitchboard/requests/<session>/<n>.json   the requests received
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LightJson;
using LightJson.Serialization;
using UnityEngine;

namespace RALNOFEN.Web
{
    public static class MatMLSwitchboardStandIn
    {
        public static string Folder => Path.Combine(Application.persistentDataPath, "MatMLSwitchboard");

        // Sets the batteries the switchboard hands out for a primer battery, in order
        public static void HoldBatteries(string primerBatteryFilename, IEnumerable<JsonObject> batteries)
        {
            string directory = Path.Combine(Folder, "batteries", Safe(primerBatteryFilename));
            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }
            Directory.CreateDirectory(directory);
            int number = 0;
            foreach (JsonObject battery in batteries)
            {
                File.WriteAllText(Path.Combine(directory, (number++).ToString("000") + ".json"), battery.ToString(true));
            }
        }

        // The requests received, session after session, in order
        public static List<JsonObject> Requests()
        {
            string requests = Path.Combine(Folder, "requests");
            return (Directory.Exists(requests) ? Directory.GetDirectories(requests) : new string[0])
                .SelectMany(Files).Select(x => JsonReader.Parse(File.ReadAllText(x)).AsJsonObject).ToList();
        }

        public static Task<ServerResponse<JsonObject>> Answer(JsonObject request)
        {
            string requests = Path.Combine(Folder, "requests", Safe(request["Session"].AsString ?? ""));
            Directory.CreateDirectory(requests);
            int number = Files(requests).Count;
            File.WriteAllText(Path.Combine(requests, number.ToString("000") + ".json"), request.ToString(true));

            string batteries = Path.Combine(Folder, "batteries", Safe(request["PrimerBatteryFilename"].AsString ?? ""));
            if (!Directory.Exists(batteries))
            {
                return Task.FromResult(new ServerResponse<JsonObject>(null,
                    $"The switchboard has no battery for \"{request["PrimerBatteryFilename"].AsString}\"."));
            }

            List<string> held = Files(batteries);
            JsonObject battery = number < held.Count
                ? JsonReader.Parse(File.ReadAllText(held[number])).AsJsonObject
                : new JsonObject();
            return Task.FromResult(new ServerResponse<JsonObject>(battery));
        }

        private static List<string> Files(string directory)
        {
            return Directory.Exists(directory)
                ? Directory.GetFiles(directory, "*.json").OrderBy(x => x, StringComparer.Ordinal).ToList()
                : new List<string>();
        }

        private static string Safe(string name)
        {
            return string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
        }
    }
}
