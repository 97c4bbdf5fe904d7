/*
 * Holds one user's values as a LightJson object in memory, tied to a file path that is fixed at
 * construction. Deserialize replaces the values from the file, and Serialize writes the name, the
 * logging name and the values back. In between, the typed getters and setters touch only memory.
 */
using System;
using System.IO;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.IO;
using UnityEngine;

namespace RALNOFEN.Users
{
    // One user's values, kept as a JSON file: {"UserName", "LoggingName", "Data": {key: value}}
    public class UserData
    {
        private const string UserNameKey = "UserName";
        private const string LoggingNameKey = "LoggingName";
        private const string DataKey = "Data";

        private readonly string filePath;
        /// <summary>
        /// Starts empty, so reads and writes work before a successful Deserialize or without one; a
        /// failed load leaves it unchanged.
        /// </summary>
        private JsonObject data = new JsonObject();

        public string UserName { get; }
        public string LoggingName { get; private set; }

        /// <summary>
        /// Puts the file in the users directory, named by the sanitized user name.
        /// </summary>
        public UserData(string userName, string loggingName)
            : this(userName, loggingName, PlayerData.UserFilePath(userName))
        {
        }

        internal UserData(string userName, string loggingName, string filePath)
        {
            UserName = userName;
            LoggingName = loggingName;
            this.filePath = filePath;
        }

        internal bool Exists => File.Exists(filePath);

        internal void Delete()
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        // Loads the stored values. Returns false if there are none or they cannot be read.
        public bool Deserialize()
        {
            if (!File.Exists(filePath))
            {
                return false;
            }

            try
            {
                JsonObject stored = JsonReader.Parse(File.ReadAllText(filePath)).AsJsonObject;
                if (stored == null)
                {
                    return false;
                }

                if (stored.ContainsKey(LoggingNameKey))
                {
                    // UserName is never taken from the file; only the logging name is replaced,
                    // and only when its key is present.
                    LoggingName = (string)stored[LoggingNameKey];
                }

                // A missing or null Data entry gives an empty set of values instead of null, so
                // later HasKey calls still have an object to check.
                data = stored.ContainsKey(DataKey) ? (JsonObject)stored[DataKey] ?? new JsonObject() : new JsonObject();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError($"Failed to read user data \"{filePath}\": {e.Message}");
                return false;
            }
        }

        public bool Serialize()
        {
            // Creates the directory on the first save; CreateDirectory does nothing if the
            // directory already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            // A null logging name is written as an empty string, and the write's success is this
            // method's result.
            return FileWriter.WriteJson(filePath, () => new JsonObject()
            {
                { UserNameKey, UserName },
                { LoggingNameKey, LoggingName ?? "" },
                { DataKey, data }
            });
        }

        public bool HasKey(string key) => data.ContainsKey(key);

        public JsonValue GetJsonValue(string key, JsonValue defaultValue) => data.Get(key, defaultValue);

        /// <summary>
        /// A missing key gives the default: on empty values, GetInt("Score", 5) returns 5. A
        /// present key is cast to the requested type.
        /// </summary>
        public int GetInt(string key, int defaultValue = 0) => HasKey(key) ? (int)data[key] : defaultValue;

        public bool GetBool(string key, bool defaultValue = false) => HasKey(key) ? (bool)data[key] : defaultValue;

        public string GetString(string key, string defaultValue = "") => HasKey(key) ? (string)data[key] : defaultValue;

        /// <summary>
        /// Setters overwrite any value already under the key; nothing reaches the file until
        /// Serialize.
        /// </summary>
        public void SetJsonValue(string key, JsonValue value) => data[key] = value;

        public void SetInt(string key, int value) => data[key] = value;

        public void SetBool(string key, bool value) => data[key] = value;

        public void SetString(string key, string value) => data[key] = value;
    }
}
