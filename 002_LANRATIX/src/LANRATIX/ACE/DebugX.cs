/*
 * Static wrappers that forward messages, format strings and exceptions to the matching calls of
 * Unity's Debug class, so the app logs through one class.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LANRATIX.ACE
{
    /// <summary>
    /// The app's log calls, handed to Unity's console.
    /// </summary>
    public static class DebugX
    {
        public static void Log(object message, Object context = null)
        {
            Debug.Log(message, context);
        }

        public static void LogWarning(object message, Object context = null)
        {
            Debug.LogWarning(message);
        }

        public static void LogError(object message, Object context = null)
        {
            Debug.LogError(message, context);
        }

        /// <summary>
        /// The format uses string.Format placeholders such as {0} and {1}, filled from args in
        /// order.
        /// </summary>
        public static void LogFormat(string format, params object[] args)
        {
            Debug.LogFormat(format, args);
        }

        public static void LogException(Exception exception, Object context = null)
        {
            Debug.LogException(exception);
        }
    }
}
