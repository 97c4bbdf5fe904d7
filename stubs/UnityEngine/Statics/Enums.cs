// Stand-in for the Unity engine: the small enums and constant classes the program names.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20 }
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public enum SystemLanguage { English = 10, Unknown = 42 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    /// <summary>
    /// Only None and DontSave exist here; Unity's HideFlags also defines HideInHierarchy,
    /// NotEditable and the single flags that DontSave combines.
    /// </summary>
    [Flags] public enum HideFlags { None = 0, DontSave = 52 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum ApplicationInstallMode { Unknown = 0, Store = 1, DeveloperBuild = 2, Adhoc = 3, Enterprise = 4, Editor = 5 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    // Named by `using static UnityEngine.GraphicsBuffer;` only.
    public class GraphicsBuffer { }
}
