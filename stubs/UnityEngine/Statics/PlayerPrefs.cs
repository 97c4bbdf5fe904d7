// Stand-in for the Unity engine: PlayerPrefs, kept in memory and written through to PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Each set, DeleteKey and DeleteAll rewrites PlayerPrefs.json at once, whereas Unity keeps
        /// changes in memory until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) => PlayerPrefsStore.Set(key, value);
        public static void SetInt(string key, int value) => PlayerPrefsStore.Set(key, value);
        public static void SetFloat(string key, float value) => PlayerPrefsStore.Set(key, value);
        public static string GetString(string key) => PlayerPrefsStore.Get(key, "");
        public static int GetInt(string key) => PlayerPrefsStore.Get(key, 0);
        public static float GetFloat(string key) => PlayerPrefsStore.Get(key, 0f);
        public static bool HasKey(string key) => PlayerPrefsStore.Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (PlayerPrefsStore.Values.Remove(key)) PlayerPrefsStore.Save(); }
        public static void DeleteAll() { PlayerPrefsStore.Values.Clear(); PlayerPrefsStore.Save(); }
    }
}

namespace UnityStandIn
{
    public static class PlayerPrefsStore
    {
        static Dictionary<string, object> s_Values;
        static readonly object s_Lock = new object();

        public static string FilePath => Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.json");

        internal static Dictionary<string, object> Values { get { if (s_Values == null) Reload(); return s_Values; } }

        // Reads the file again from the current Application.persistentDataPath (tests call this after moving the folder).
        public static void Reload()
        {
            var values = new Dictionary<string, object>();
            var path = FilePath;
            if (File.Exists(path))
                foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                    values[p.Name] = p.Value.Type == JTokenType.Integer ? p.Value.Value<int>()
                        : p.Value.Type == JTokenType.Float ? p.Value.Value<float>() : p.Value.ToString();
            s_Values = values;
        }

        internal static void Set(string key, object value) { Values[key] = value; Save(); }

        internal static T Get<T>(string key, T fallback) => Values.TryGetValue(key, out var v) && v is T t ? t : fallback;

        internal static void Save()
        {
            lock (s_Lock) File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }
}
