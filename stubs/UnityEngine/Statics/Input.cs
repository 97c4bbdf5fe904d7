// Stand-in for the Unity engine: Input (keys and mouse, read from UnityStandIn.InputState), Touch and LayerMask.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition => InputState.MousePosition;
        public static bool GetKey(KeyCode key) => InputState.Held(key);
        public static bool GetKeyDown(KeyCode key) => InputState.Down(key);
        public static bool GetKeyUp(KeyCode key) => InputState.Up(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => InputState.Any(InputState.Down);
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    // Unity's built-in layers; the project's own layers are not known to the stand-in (-1, as for an unknown name).
    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(s_Names, layerName);
    }
}

namespace UnityStandIn
{
    // The input device as tests and the console drive it. A press or release counts from the next frame (Engine.Frame + 1).
    public static class InputState
    {
        static readonly Dictionary<UnityEngine.KeyCode, (int down, int up)> s_Keys = new Dictionary<UnityEngine.KeyCode, (int, int)>();
        public static UnityEngine.Vector3 MousePosition;

        static InputState() => Engine.Resetting += Clear;

        static int Next => Engine.Frame + 1;
        public static void Press(UnityEngine.KeyCode key) => s_Keys[key] = (Next, int.MaxValue);
        public static void Release(UnityEngine.KeyCode key) { if (s_Keys.TryGetValue(key, out var k)) s_Keys[key] = (k.down, Next); }
        // Held for exactly the next frame: down then, up the frame after.
        public static void Tap(UnityEngine.KeyCode key) => s_Keys[key] = (Next, Next + 1);
        public static void Click(int button, UnityEngine.Vector3 position) { MousePosition = position; Tap(UnityEngine.KeyCode.Mouse0 + button); }
        public static void Clear() { s_Keys.Clear(); MousePosition = default; }

        internal static bool Held(UnityEngine.KeyCode key) => s_Keys.TryGetValue(key, out var k) && k.down <= Engine.Frame && Engine.Frame < k.up;
        internal static bool Down(UnityEngine.KeyCode key) => s_Keys.TryGetValue(key, out var k) && k.down == Engine.Frame;
        internal static bool Up(UnityEngine.KeyCode key) => s_Keys.TryGetValue(key, out var k) && k.up == Engine.Frame;
        internal static bool Any(Func<UnityEngine.KeyCode, bool> test) { foreach (var key in s_Keys.Keys) if (test(key)) return true; return false; }
    }
}
