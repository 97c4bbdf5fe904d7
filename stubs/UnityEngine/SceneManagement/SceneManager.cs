// Stand-in for the Unity engine: scenes (Scene, SceneManager) built from the registry UnityStandIn.Scenes; loads and unloads take effect on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    [Flags]
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct Scene
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        public int handle => m_Handle;
        public string name => SceneManager.Data(m_Handle)?.name;
        public int buildIndex => SceneManager.Data(m_Handle)?.buildIndex ?? -1;
        public bool isLoaded => SceneManager.Data(m_Handle)?.loaded ?? false;
        public bool IsValid() => SceneManager.Data(m_Handle) != null && !SceneManager.Data(m_Handle).gone;
        public int rootCount => SceneManager.Roots(m_Handle).Count;
        public GameObject[] GetRootGameObjects() => SceneManager.Roots(m_Handle).ToArray();

        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            public int handle, buildIndex = -1;
            public string name;
            public bool loaded, gone;
        }

        const int DontDestroyHandle = -1;
        static readonly Dictionary<int, SceneData> s_All = new Dictionary<int, SceneData>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static int s_NextHandle, s_Untitled;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        static SceneManager()
        {
            Engine.Resetting += Start;
            Start();
        }

        // The untitled scene that holds what is made before any load (objects made earlier carry handle 0 and join it).
        static void Start()
        {
            s_All.Clear();
            s_Loaded.Clear();
            s_All[DontDestroyHandle] = new SceneData { handle = DontDestroyHandle, name = "DontDestroyOnLoad", loaded = true };
            var untitled = New("");
            untitled.loaded = true;
            s_Loaded.Add(untitled);
            s_Untitled = untitled.handle;
            Engine.ActiveSceneHandle = s_Untitled;
        }

        static SceneData New(string name)
        {
            var d = new SceneData { handle = ++s_NextHandle, name = name, buildIndex = Scenes.BuildIndex(name) };
            s_All[d.handle] = d;
            return d;
        }

        // An object's handle 0 means the untitled scene; a Scene's handle 0 (default(Scene)) is no scene.
        static int Resolve(int handle) => handle == 0 ? s_Untitled : handle;

        internal static SceneData Data(int handle) => s_All.TryGetValue(handle, out var d) ? d : null;

        internal static List<GameObject> Roots(int handle)
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.AllGameObjects)
                if (go.transform.parent == null && Resolve(go.m_SceneHandle) == handle) list.Add(go);
            return list;
        }

        internal static Scene SceneOf(GameObject go) => new Scene(Resolve(go.sceneHandle));

        public static int sceneCount => s_Loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene(s_Loaded[index].handle);
        public static Scene GetActiveScene() => new Scene(Resolve(Engine.ActiveSceneHandle));

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.ActiveSceneHandle = scene.handle;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var d in s_Loaded) if (d.name == name) return new Scene(d.handle);
            return default;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.NextFrame(() => Load(sceneName, mode));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            // The load always finishes on the next frame, whereas in Unity an asynchronous load
            // can take several frames.
            Engine.NextFrame(() => { Load(sceneName, mode); op.Complete(); });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        /// <summary>
        /// The options argument is ignored, so UnloadAllEmbeddedSceneObjects changes nothing here,
        /// unlike in Unity.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName, UnloadSceneOptions options) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options) => UnloadSceneAsync(scene);

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var d = Data(scene.handle);
            // Unity refuses to unload the last loaded scene and returns null. Here null comes only
            // for an unknown, already unloaded or DontDestroyOnLoad scene, so the last loaded
            // scene is unloaded as well.
            if (d == null || !d.loaded || d.handle == DontDestroyHandle) return null;
            var op = new AsyncOperation();
            Engine.NextFrame(() => { Unload(d); op.Complete(); });
            return op;
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var old in s_Loaded.ToArray()) Unload(old);
                foreach (var go in Engine.AllGameObjects)
                    if (go.transform.parent == null && go.m_SceneHandle != DontDestroyHandle) Object.DestroyImmediate(go);
            }
            var d = New(sceneName);
            s_Loaded.Add(d);
            int active = Engine.ActiveSceneHandle;
            Engine.ActiveSceneHandle = d.handle;
            if (mode == LoadSceneMode.Single) Engine.LevelLoaded();
            try { Scenes.Build(new Scene(d.handle)); }
            catch (Exception e) { Debug.LogException(e); }
            finally { if (mode == LoadSceneMode.Additive) Engine.ActiveSceneHandle = active; }
            d.loaded = true;
            Raise(sceneLoaded, h => h(new Scene(d.handle), mode));
        }

        static void Unload(SceneData d)
        {
            if (!d.loaded) return;
            foreach (var go in Roots(d.handle)) Object.DestroyImmediate(go);
            d.loaded = false;
            d.gone = true;
            s_Loaded.Remove(d);
            if (Resolve(Engine.ActiveSceneHandle) == d.handle)
                Engine.ActiveSceneHandle = s_Loaded.Count > 0 ? s_Loaded[0].handle : s_Untitled;
            Raise(sceneUnloaded, h => h(new Scene(d.handle)));
        }

        static void Raise<T>(T handlers, Action<T> call) where T : Delegate
        {
            if (handlers == null) return;
            foreach (var h in handlers.GetInvocationList())
                try { call((T)h); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine
{
    public partial class GameObject
    {
        public SceneManagement.Scene scene => SceneManagement.SceneManager.SceneOf(this);
    }
}
