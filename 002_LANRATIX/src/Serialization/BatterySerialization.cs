using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.IO;
using Stimuli;
using UnityEngine;

namespace Serialization
{
    // The saved batteries, one JSON file each (the format BatteryInfo reads):
    //   <persistentDataPath>/Batteries/               the batteries of this device
    //   <persistentDataPath>/UserBatteries/<user>/    the batteries of the study user set by SetUser
    // A user's battery replaces a device battery of the same name. Batteries are read once, on first use and on
    // DeserializeAll, and the same BatteryInfo is handed out until then.
    public static class BatterySerialization
    {
        private const string BatteriesDirectory = "Batteries";
        private const string UserBatteriesDirectory = "UserBatteries";

        private static string userName;
        private static Dictionary<string, BatteryInfo> batteries;

        private static Dictionary<string, BatteryInfo> Batteries
        {
            get
            {
                if (batteries == null)
                {
                    DeserializeAll();
                }
                return batteries;
            }
        }

        // Sets whose batteries are read (null: the device's only)
        public static void SetUser(string userName)
        {
            BatterySerialization.userName = userName;
            batteries = null;
        }

        public static void DeserializeAll()
        {
            var loaded = new Dictionary<string, BatteryInfo>();
            LoadFolder(DataManagement.PathForDataDirectory(BatteriesDirectory), BatteryFolder.Standard, loaded);
            if (userName != null)
            {
                LoadFolder(UserDirectory(userName), BatteryFolder.User, loaded);
            }
            batteries = loaded;
        }

        public static bool HasBattery(string batteryName)
        {
            return batteryName != null && Batteries.ContainsKey(batteryName);
        }

        // The battery of that name, or null
        public static BatteryInfo GetBattery(string batteryName)
        {
            if (batteryName == null || !Batteries.TryGetValue(batteryName, out BatteryInfo battery))
            {
                return null;
            }
            return battery;
        }

        public static IEnumerable<string> GetBatteryNames()
        {
            return Batteries.Keys.OrderBy(x => x, StringComparer.Ordinal);
        }

        public static string GetSanitizedBatteryFilename(string batteryName)
        {
            return FilePath.SanitizeForFilename(batteryName, "Battery") + ".json";
        }

        // The batteries that the stages of this battery run as sub-batteries
        public static IEnumerable<string> GetSubBatteries(string batteryName)
        {
            return StagesOf(batteryName)
                .Select(stage => stage is SubBatteryStageInfo sub ? sub.BatteryName
                    : stage is ConditionalSubBatteryStageInfo conditional ? conditional.BatteryName : null)
                .Where(name => !string.IsNullOrEmpty(name))
                .Distinct();
        }

        // The shared assessments that the stages of this battery run
        public static IEnumerable<string> GetSharedAssessments(string batteryName)
        {
            return StagesOf(batteryName)
                .OfType<SharedAssessmentStageInfo>()
                .Select(stage => stage.AssessmentName)
                .Where(name => !string.IsNullOrEmpty(name))
                .Distinct();
        }

        // Adds the stimulus modules that the stages of this battery need
        public static void GetBatteryDependencies(string batteryName, ICollection<ModuleType> moduleTypes)
        {
            foreach (BatteryStageInfo stage in StagesOf(batteryName))
            {
                stage.PopulateModuleTypes(moduleTypes);
            }
        }

        // Adds the web addresses that the stages of this battery download from: the values of their fields whose key
        // ends in "URL" (TaskDataURL, WordsJsonURL...)
        public static void GetBatteryURLs(string batteryName, ICollection<string> urls)
        {
            foreach (BatteryStageInfo stage in StagesOf(batteryName))
            {
                AddURLs(stage.Serialize(), urls);
            }
        }

        // No battery server is part of this program: every download answers that the batteries are not available
        public static void DownloadBatteries(IEnumerable<string> filenames, string serverCode, Action successCallback,
            Action<long, string> errorCallback)
        {
            errorCallback(0, $"Batteries not available ({string.Join(", ", filenames)}): there is no battery server.");
        }

        public static void DeleteUserBatteries(string userName)
        {
            string directory = UserDirectory(userName);
            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }
            if (userName == BatterySerialization.userName)
            {
                batteries = null;
            }
        }

        // Brings battery data written by an older version up to the current format.
        // Nothing is needed now: battery data has had one format.
        public static void ApplyBatteryDataUpdates(JsonObject batteryData)
        {
        }

        private static string UserDirectory(string userName)
        {
            return DataManagement.PathForDataSubDirectory(UserBatteriesDirectory, FilePath.SanitizeForFilename(userName, "Default"));
        }

        private static IEnumerable<BatteryStageInfo> StagesOf(string batteryName)
        {
            return GetBattery(batteryName)?.Stages ?? Enumerable.Empty<BatteryStageInfo>();
        }

        private static void LoadFolder(string directory, BatteryFolder folder, Dictionary<string, BatteryInfo> loaded)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(directory, "*.json").OrderBy(x => x, StringComparer.Ordinal))
            {
                try
                {
                    JsonObject data = JsonReader.Parse(File.ReadAllText(file)).AsJsonObject;
                    if (data == null)
                    {
                        throw new FormatException("the file does not hold a JSON object");
                    }
                    ApplyBatteryDataUpdates(data);
                    if (string.IsNullOrEmpty(data["Name"].AsString))
                    {
                        data["Name"] = Path.GetFileNameWithoutExtension(file);
                    }
                    var battery = new BatteryInfo(data, folder);
                    loaded[battery.Name] = battery;
                }
                catch (Exception e)
                {
                    Debug.LogError($"Failed to read battery file \"{file}\": {e.Message}");
                }
            }
        }

        private static void AddURLs(JsonObject data, ICollection<string> urls)
        {
            foreach (KeyValuePair<string, JsonValue> pair in data)
            {
                if (pair.Value.IsJsonObject)
                {
                    AddURLs(pair.Value.AsJsonObject, urls);
                }
                else if (pair.Value.IsJsonArray)
                {
                    foreach (JsonValue item in pair.Value.AsJsonArray.Where(x => x.IsJsonObject))
                    {
                        AddURLs(item.AsJsonObject, urls);
                    }
                }
                else if (pair.Key.EndsWith("URL", StringComparison.Ordinal) && pair.Value.IsString
                    && Uri.TryCreate(pair.Value.AsString, UriKind.Absolute, out _))
                {
                    urls.Add(pair.Value.AsString);
                }
            }
        }
    }
}
