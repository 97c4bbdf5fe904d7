// Stand-in for the Unity engine: Resources, answering blank placeholders (there are no built assets).
// A TextAsset reads its file from the resources folder; a prefab path answers a new GameObject kept under an inactive holder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>
        /// A path with no asset still answers a blank placeholder or a new prefab, unlike Unity,
        /// which answers null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) => Placeholders.Load(path, systemTypeInstance);

        public static T GetBuiltinResource<T>(string path) where T : Object => Load<T>(path);

        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        public static Object[] LoadAll(string path, Type systemTypeInstance) => Placeholders.LoadAll(path, systemTypeInstance);

        // Every live object of the type, active or not, plus the placeholders handed out so far.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.AllGameObjects)
            {
                if (go is T g) found.Add(g);
                foreach (var c in go.m_Components) if (c is T t && !c.m_Destroyed) found.Add(t);
            }
            foreach (var o in Placeholders.s_Loaded.Values) if (o is T t && !(o is GameObject) && !(o is Component) && !found.Contains(t)) found.Add(t);
            return found.ToArray();
        }
    }
}

namespace UnityStandIn
{
    public static class Placeholders
    {
        internal static readonly Dictionary<(string, Type), UnityEngine.Object> s_Loaded = new Dictionary<(string, Type), UnityEngine.Object>();
        static UnityEngine.GameObject s_Holder;
        static readonly Type[] s_AssetTypes = { typeof(UnityEngine.Texture), typeof(UnityEngine.Texture2D), typeof(UnityEngine.Sprite), typeof(UnityEngine.AudioClip), typeof(UnityEngine.TextAsset), typeof(UnityEngine.Material) };
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt", "" };

        static Placeholders() => Engine.Resetting += () => { s_Loaded.Clear(); s_Holder = null; };

        // UNITY_RESOURCES_PATH, else <program folder>/Resources.
        public static string ResourcesFolder
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
            }
        }

        // A blank asset of an asset type (Sprite, Texture, Texture2D, AudioClip of one silent second, TextAsset, Material,
        // a ScriptableObject), named as given; null for any other type.
        public static UnityEngine.Object Asset(Type type, string name)
        {
            UnityEngine.Object o;
            if (type == typeof(UnityEngine.Texture) || type == typeof(UnityEngine.Texture2D)) o = new UnityEngine.Texture2D(2, 2);
            else if (type == typeof(UnityEngine.Sprite)) o = UnityEngine.Sprite.Create(new UnityEngine.Texture2D(2, 2), new UnityEngine.Rect(0, 0, 2, 2), new UnityEngine.Vector2(0.5f, 0.5f), 100f);
            else if (type == typeof(UnityEngine.AudioClip)) o = UnityEngine.AudioClip.Create(name, 44100, 1, 44100, false);
            else if (type == typeof(UnityEngine.TextAsset)) o = new UnityEngine.TextAsset("");
            else if (type == typeof(UnityEngine.Material)) o = new UnityEngine.Material();
            else if (type == typeof(UnityEngine.Font)) o = new UnityEngine.Font();
            else if (typeof(UnityEngine.ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) o = UnityEngine.ScriptableObject.CreateInstance(type);
            else return null;
            o.name = name;
            return o;
        }

        // A prefab as Resources.Load answers it: a GameObject (holding the component type, if one is asked) that sits under an
        // inactive holder, so that it never wakes itself, while its clones from Instantiate are active roots.
        public static UnityEngine.GameObject Prefab(string name, Type componentType)
        {
            if (s_Holder == null)
            {
                s_Holder = new UnityEngine.GameObject("Resources (stand-in prefabs)");
                s_Holder.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(s_Holder);
            }
            var go = new UnityEngine.GameObject(name);
            go.transform.SetParent(s_Holder.transform, false);
            if (componentType != null && componentType != typeof(UnityEngine.Transform)) go.AddComponent(componentType);
            return go;
        }

        internal static UnityEngine.Object Load(string path, Type type)
        {
            if (s_Loaded.TryGetValue((path, type), out var known) && known != null) return known;
            string name = Path.GetFileName(path);
            UnityEngine.Object o;
            if (type == typeof(UnityEngine.TextAsset)) o = ReadText(path) ?? new UnityEngine.TextAsset("");
            else if (type == typeof(UnityEngine.GameObject)) o = Prefab(name, null);
            else if (typeof(UnityEngine.Component).IsAssignableFrom(type)) o = Prefab(name, type).GetComponent(type);
            else o = Asset(type, name);
            if (o == null) return null;
            o.name = name;
            return s_Loaded[(path, type)] = o;
        }

        // Asset types: one placeholder per file in the folder under the resources folder, or one blank if there are none.
        // Prefabs and ScriptableObjects: none (a blank one would not be neutral).
        internal static UnityEngine.Object[] LoadAll(string path, Type type)
        {
            if (Array.IndexOf(s_AssetTypes, type) < 0) return Array.Empty<UnityEngine.Object>();
            var dir = Path.Combine(ResourcesFolder, path);
            var names = new SortedSet<string>(StringComparer.Ordinal);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir))
                    if (!f.EndsWith(".meta")) names.Add(Path.GetFileNameWithoutExtension(f));
            // A folder with no files still answers one blank named after the folder, unlike Unity,
            // which answers an empty array.
            if (names.Count == 0) names.Add(Path.GetFileName(path.TrimEnd('/')));
            var list = new List<UnityEngine.Object>();
            foreach (var n in names) list.Add(Load(path.TrimEnd('/') + "/" + n, type));
            return list.ToArray();
        }

        static UnityEngine.TextAsset ReadText(string path)
        {
            foreach (var ext in s_TextExtensions)
            {
                var file = Path.Combine(ResourcesFolder, path + ext);
                if (File.Exists(file)) return new UnityEngine.TextAsset(File.ReadAllBytes(file));
            }
            return null;
        }
    }
}
