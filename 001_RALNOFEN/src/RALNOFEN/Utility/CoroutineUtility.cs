/*
 * Runs coroutines and delayed callbacks for code that is not a MonoBehaviour, on a single host
 * object created on first use and kept across scene loads.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RALNOFEN.Utility
{
    public static class CoroutineUtility
    {
        private class CoroutineHost : MonoBehaviour { }

        private static CoroutineHost mono;

        // A MonoBehaviour that outlives scene changes, to run coroutines for plain objects
        public static MonoBehaviour Mono
        {
            get
            {
                // Unity's == treats a destroyed host as null, so a destroyed host is replaced by a
                // new one.
                if (mono == null)
                {
                    var hostObject = new GameObject("CoroutineUtility");
                    UnityEngine.Object.DontDestroyOnLoad(hostObject);
                    mono = hostObject.AddComponent<CoroutineHost>();
                }

                return mono;
            }
        }

        public static Coroutine RunFunctionAfterTime(float timeInSeconds, Action callback)
        {
            // Pass the returned Coroutine to Mono.StopCoroutine to cancel the callback.
            return Mono.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
        }

        public static IEnumerator TimedCoroutine(float timeInSeconds, Action callback)
        {
            // WaitForSeconds counts scaled time, so a time scale of 0 holds the callback back.
            yield return new WaitForSeconds(timeInSeconds);
            callback?.Invoke();
        }
    }
}
