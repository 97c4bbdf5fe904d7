/*
 * Runs the wrapped enumerator by hand inside a second iterator, so an exception from MoveNext or
 * Current ends the run after being logged, and IsComplete turns true when that run ends.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RALNOFEN.MonoUtility
{
    // Wraps a coroutine to tell when it has ended; one that throws is logged and counts as ended
    public class CoroutineStatus
    {
        private readonly IEnumerator coroutine;

        public bool IsComplete { get; private set; }

        public CoroutineStatus(IEnumerator coroutine)
        {
            this.coroutine = coroutine;
        }

        public IEnumerator RunCoroutine()
        {
            while (true)
            {
                // Held outside the try, since C# forbids yield return inside a try block that has
                // a catch.
                object current;
                try
                {
                    if (!coroutine.MoveNext())
                    {
                        break;
                    }
                    current = coroutine.Current;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }

                yield return current;
            }

            IsComplete = true;
        }
    }
}
