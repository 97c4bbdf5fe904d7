// Stand-in for the Unity engine: the frame loop and clock that drive the stand-in (not a Unity name).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static partial class Engine
    {
        internal static double s_Time, s_DeltaTime, s_UnscaledTime, s_UnscaledDeltaTime, s_FixedTime, s_LevelLoadTime;
        internal static float s_FixedDeltaTime = 0.02f, s_TimeScale = 1f;
        internal static bool s_InFixed;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<(Object obj, double at)> s_Destroys = new List<(Object, double)>();

        public static float FrameTime { get; set; } = 0.02f;
        public static int Frame { get; private set; }
        public static int ActiveSceneHandle { get; set; }
        public static bool QuitRequested { get; private set; }
        public static bool Quitting { get; private set; }
        public static event Action FrameTick;
        public static event Action Resetting;

        public static IEnumerable<GameObject> AllGameObjects => s_Objects.FindAll(o => !o.m_Destroyed && !o.m_Transform.root.m_GameObject.m_Asset);

        // Keeps a GameObject out of the scenes as a prefab asset would be: never active (no Awake, Update or Find),
        // while Instantiate makes live clones of it (a clone is active when the asset's activeSelf is).
        public static void MakeAsset(GameObject go)
        {
            if (go.activeInHierarchy) Deactivate(go);
            go.m_Asset = true;
        }

        static readonly List<(Action action, int frame)> s_Later = new List<(Action, int)>();

        public static void RequestQuit() => QuitRequested = true;

        // Runs the action in the next frame (after Update), as a reply that arrives a frame later.
        public static void NextFrame(Action action) => s_Later.Add((action, Frame));

        static void RunLater()
        {
            if (s_Later.Count == 0) return;
            var due = s_Later.FindAll(l => l.frame < Frame);
            s_Later.RemoveAll(l => l.frame < Frame);
            foreach (var l in due)
                try { l.action(); } catch (Exception ex) { Debug.LogException(ex); }
        }

        public static void LevelLoaded() => s_LevelLoadTime = s_Time;

        // A float of the stand-in's clock as the decimal the caller wrote (0.02f -> 0.02), so sums do not drift.
        internal static double Exact(float f) => (double)(decimal)f;

        public static void Step()
        {
            Frame++;
            // Unity measures a frame's length in real time, but here a frame lasts exactly
            // FrameTime. Unscaled time grows by FrameTime on each Step, and scaled time by
            // FrameTime times the time scale: with 0.02 and a scale of 1, ten steps give 0.2
            // seconds.
            s_UnscaledDeltaTime = Exact(FrameTime);
            s_UnscaledTime += s_UnscaledDeltaTime;
            s_DeltaTime = s_UnscaledDeltaTime * Exact(s_TimeScale);
            s_Time += s_DeltaTime;

            foreach (var c in s_Components.ToArray())
                if (!c.m_Started && c.m_EnabledCalled && !c.m_Destroyed)
                {
                    c.m_Started = true;
                    if (Send(c, "Start") is System.Collections.IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
                }

            double fixedStep = Exact(s_FixedDeltaTime);
            // Unlike Unity, no maximumDeltaTime caps the catch-up. With a FrameTime of 0.1 and a
            // fixed step of 0.02, each Step runs FixedUpdate five times. The 1e-7 slack lets a sum
            // that lands exactly on a step boundary still count.
            while (fixedStep > 0 && s_FixedTime + fixedStep <= s_Time + 1e-7)
            {
                s_FixedTime += fixedStep;
                s_InFixed = true;
                try { SendToLive("FixedUpdate"); } finally { s_InFixed = false; }
                RunCoroutines(Phase.Fixed);
            }

            SendToLive("Update");
            if (FrameTick != null)
                foreach (Action tick in FrameTick.GetInvocationList())
                    try { tick(); } catch (Exception ex) { Debug.LogException(ex); }
            RunLater();
            RunInvokes();
            RunCoroutines(Phase.Frame);
            SendToLive("LateUpdate");
            RunCoroutines(Phase.EndOfFrame);
            RunDestroys();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        public static void RunFor(float seconds) => Run((int)Math.Ceiling(Exact(seconds) / Exact(FrameTime) - 1e-9));

        public static void Quit()
        {
            Quitting = true;
            foreach (var c in s_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed) Send(c, "OnApplicationQuit");
        }

        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Components.Clear();
            s_Destroys.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Later.Clear();
            s_Deferred.Clear();
            s_Loading = 0;
            s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_FixedTime = s_LevelLoadTime = 0;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            FrameTime = 0.02f;
            Frame = 0;
            ActiveSceneHandle = 0;
            QuitRequested = Quitting = false;
            Resetting?.Invoke();
        }

        internal static void Register(GameObject go) => s_Objects.Add(go);

        static void SendToLive(string message)
        {
            foreach (var c in s_Components.ToArray())
                if (c.m_Started && c.m_EnabledCalled && !c.m_Destroyed) Send(c, message);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            obj.m_DestroyPending = true;
            s_Destroys.Add((obj, s_Time + Exact(delay)));
        }

        static void RunDestroys()
        {
            if (s_Destroys.Count > 0)
            {
                var due = s_Destroys.FindAll(d => d.at <= s_Time + 1e-7);
                s_Destroys.RemoveAll(d => d.at <= s_Time + 1e-7);
                foreach (var d in due) DestroyNow(d.obj);
            }
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }
    }
}
