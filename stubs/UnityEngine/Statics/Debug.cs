// Stand-in for the Unity engine: Debug, writing log lines to stderr so the console screen on stdout stays readable.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => UnityStandIn.LogSettings.DebugBuild;
        public static void Log(object message) => UnityStandIn.LogSettings.Write("Log", Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => UnityStandIn.LogSettings.Write("Warning", Text(message));
        public static void LogError(object message) => UnityStandIn.LogSettings.Write("Error", Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => UnityStandIn.LogSettings.Write("Exception", exception?.ToString() ?? "Null");
        public static void LogFormat(string format, params object[] args) => Log(Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(Format(format, args));
        static string Text(object m) => m == null ? "Null" : m is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : m.ToString();
        static string Format(string f, object[] a) => string.Format(CultureInfo.InvariantCulture, f, a);
    }
}

namespace UnityStandIn
{
    // Where Debug's lines go. UNITY_LOG_LEVEL=warning drops Log lines, =error drops Log and Warning lines (from the output only).
    public static class LogSettings
    {
        public static bool DebugBuild = true;
        public static System.IO.TextWriter Output = Console.Error;
        public static string Level = Environment.GetEnvironmentVariable("UNITY_LOG_LEVEL") ?? "log";
        // Every line, whatever the level: (kind "Log"/"Warning"/"Error"/"Exception", text). Tests listen here.
        public static event Action<string, string> Logged;

        internal static void Write(string kind, string text)
        {
            Logged?.Invoke(kind, text);
            var lv = Level.ToLowerInvariant();
            if (kind == "Log" && (lv == "warning" || lv == "error")) return;
            if (kind == "Warning" && lv == "error") return;
            lock (Output) Output.WriteLine(kind == "Log" ? text : "[" + kind + "] " + text);
        }
    }
}
