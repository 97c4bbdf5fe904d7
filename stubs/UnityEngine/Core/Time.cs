// Stand-in for the Unity engine: Time, read from the stand-in's deterministic clock (UnityStandIn.Engine).
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)(Engine.s_InFixed ? Engine.s_FixedTime : Engine.s_Time);
        public static double timeAsDouble => Engine.s_Time;
        public static float deltaTime => Engine.s_InFixed ? fixedDeltaTime : (float)Engine.s_DeltaTime;
        public static float unscaledTime => (float)Engine.s_UnscaledTime;
        public static float unscaledDeltaTime => (float)Engine.s_UnscaledDeltaTime;
        public static float fixedTime => (float)Engine.s_FixedTime;
        public static float fixedDeltaTime { get => Engine.s_FixedDeltaTime; set => Engine.s_FixedDeltaTime = value; }
        public static float timeScale { get => Engine.s_TimeScale; set => Engine.s_TimeScale = value < 0 ? 0 : value; }
        /// <summary>
        /// This value stays fixed within a frame here, unlike Unity's, which reads the system clock
        /// and advances mid-frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.s_UnscaledTime;
        public static float timeSinceLevelLoad => (float)(Engine.s_Time - Engine.s_LevelLoadTime);
        public static int frameCount => Engine.Frame;
    }
}
