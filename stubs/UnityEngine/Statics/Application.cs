// Stand-in for the Unity engine: Application, Screen, Display and SystemInfo for a headless Linux desktop player.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version => UnityStandIn.AppSettings.Version;
        public static string productName => UnityStandIn.AppSettings.ProductName;
        /// <summary>
        /// Fixed at English, where Unity reports the language of the operating system.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// Fixed at a local network, where Unity reports the connection the device actually has.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static ApplicationInstallMode installMode => ApplicationInstallMode.Unknown;
        public static string absoluteURL => "";

        // UNITY_PERSISTENT_DATA_PATH, else <local application data>/<company>/<product>; read on each use so tests can move it.
        public static string persistentDataPath => UnityStandIn.AppSettings.Folder(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), UnityStandIn.AppSettings.CompanyName, productName));
        public static string temporaryCachePath => UnityStandIn.AppSettings.Folder(Environment.GetEnvironmentVariable("UNITY_TEMPORARY_CACHE_PATH"),
            Path.Combine(Path.GetTempPath(), UnityStandIn.AppSettings.CompanyName, productName));
        public static string streamingAssetsPath => UnityStandIn.AppSettings.Folder(Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH"),
            Path.Combine(persistentDataPath, "StreamingAssets"));

        public static void Quit() => UnityStandIn.Engine.RequestQuit();
        /// <summary>
        /// Only logs the address, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url + " (not opened by the stand-in)");

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
        public static bool HasUserAuthorization(UserAuthorization mode) => mode == UserAuthorization.Microphone;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// Fixed at 96, where Unity reports the display's real density.
        /// </summary>
        public static float dpi => 96f;
        public static Resolution currentResolution => new Resolution { width = Display.displays[0].systemWidth, height = Display.displays[0].systemHeight };
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// Applies the new size at once, whereas Unity switches resolution only when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width; Screen.height = height; fullScreenMode = fullscreenMode;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public class Display
    {
        public static Display[] displays { get; } = { new Display() };
        Display() { }
        /// <summary>
        /// Fixed at 1920 by 1080, where Unity reports the monitor's native size.
        /// </summary>
        public int systemWidth => 1920;
        public int systemHeight => 1080;
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static string deviceModel => "PC";
        public static string graphicsDeviceName => "Null Device";
        public static int processorCount => Environment.ProcessorCount;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int processorFrequency
        {
            get
            {
                try
                {
                    foreach (var line in File.ReadLines("/proc/cpuinfo"))
                        if (line.StartsWith("cpu MHz") && double.TryParse(line.Substring(line.IndexOf(':') + 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var mhz))
                            return (int)mhz;
                }
                catch (IOException) { } catch (UnauthorizedAccessException) { }
                return 0;
            }
        }
    }
}

namespace UnityStandIn
{
    // What a Unity project's player settings would say, settable by the host or a test.
    public static class AppSettings
    {
        public static string Version = "1.0";
        public static string ProductName = "Games";
        public static string CompanyName = "DefaultCompany";

        internal static string Folder(string fromEnv, string fallback)
        {
            var path = string.IsNullOrEmpty(fromEnv) ? fallback : fromEnv;
            System.IO.Directory.CreateDirectory(path);
            return path;
        }
    }
}
