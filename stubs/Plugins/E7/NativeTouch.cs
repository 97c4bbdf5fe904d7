// Stand-in for the E7 Native Touch plug-in: callbacks kept, touch time on the stand-in clock (the console has no touch screen).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace E7.Native
{
    public struct NativeTouchData
    {
        public double Timestamp;
    }

    public static class NativeTouch
    {
        /// <summary>
        /// Callbacks are stored but never called here; the plug-in calls them on each native touch.
        /// </summary>
        static readonly List<Action<NativeTouchData>> callbacks = new List<Action<NativeTouchData>>();

        public static bool Started { get; private set; }

        public static double GetNativeTouchTime() => Time.realtimeSinceStartup;

        public static void RegisterCallback(Action<NativeTouchData> fullDelegate, Action<NativeTouchData> minimalDelegate = null,
            Action<NativeTouchData> fullDelegateRingBuffer = null, Action<NativeTouchData> minimalDelegateRingBuffer = null)
        {
            foreach (var d in new[] { fullDelegate, minimalDelegate, fullDelegateRingBuffer, minimalDelegateRingBuffer })
                if (d != null) callbacks.Add(d);
        }

        public static void ClearCallbacks() => callbacks.Clear();

        public static void Start() => Started = true;
        public static void Stop() => Started = false;
    }
}
