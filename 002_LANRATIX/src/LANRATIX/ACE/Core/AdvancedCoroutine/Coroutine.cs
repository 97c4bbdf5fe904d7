using System.Collections;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using UnityEngine;

namespace LANRATIX.ACE.Core.AdvancedCoroutine
{
    /// <summary>
    /// Wrapper class for Coroutines to add return value and error handling functionalities.
    /// </summary>
    /// <typeparam name="T">Coroutine's return type</typeparam>
    /// To return a value from a Coroutine, just use yield return the value, it must have a
    /// non null value and be of the expected type, otherwise it will be ignored.
    public class Coroutine<T>
    {
        private T _returnVal;
        private System.Exception _error;

        private readonly string _lockId;
        private readonly float _waitTime;
        private readonly LockQueue _lockedCoroutines;
        private readonly bool _lockable;

        /// <summary>
        /// The Unity coroutine running InternalRoutine. Yield on it to wait until the wrapper ends,
        /// then read Value.
        /// </summary>
        public UnityEngine.Coroutine CoroutineRef;

        /// <summary>
        /// Rethrows any captured error, including a lock timeout, instead of returning the value.
        /// </summary>
        public T Value
        {
            get
            {
                ThrowExceptionIfAny();
                return _returnVal;
            }
        }

        public void ThrowExceptionIfAny()
        {
            if (_error != null)
            {
                throw _error;
            }
        }

        /// <summary>
        /// Without a lock id the routine runs at once and never waits on a queue.
        /// </summary>
        public Coroutine()
        {
            _lockable = false;
        }

        public Coroutine(string lockId, float waitTime, LockQueue lockedCoroutines)
        {
            _lockable = true;
            _lockId = lockId;
            _lockedCoroutines = lockedCoroutines;
            _waitTime = waitTime;
        }

        /// <summary>
        /// Steps the wrapped enumerator by hand so its exceptions can be caught into _error. The
        /// run ends at the first yielded value whose runtime type is exactly T, and that value
        /// becomes Value.
        /// </summary>
        public IEnumerator InternalRoutine(IEnumerator coroutine)
        {
            /// The logic for waiting and timeout is inside this if statement so that it helps performance
            /// if the Coroutine being tested is not inside a lock list, it will just jump to the try below.
            if (_lockable && (_lockedCoroutines != null))
            {
                if (_lockedCoroutines.Contains(_lockId))
                {
                    // With a zero wait time, a busy lock turns the call into a no-op. Value stays
                    // default and no error is recorded.
                    if (_waitTime == 0)
                    {
                        /// The coroutine will returns and kill itself so it doesn't run next frame
                        yield break;
                    }
                    float timeLocked = Time.time;
                    float waitingTime = 0;
                    // Joins the queue behind the current holder, then waits until it is first or
                    // the wait time has passed.
                    _lockedCoroutines.Add(_lockId, coroutine);
                    while (!_lockedCoroutines.First(_lockId, coroutine) && (Time.time - timeLocked < _waitTime))
                    {
                        yield return null;
                        waitingTime += Time.deltaTime;
                    }

                    /// Timed out Check
                    if (waitingTime >= _waitTime)
                    {
                        /// Coroutine bailed without finishing the task! Critical!
                        string error = this.GetType().Name + ": coroutine " + _lockId + " bailing! due to timeout: " + waitingTime;
                        // A routine that times out leaves the queue, so it cannot block later
                        // routines with the same lock id.
                        Debug.LogError(error);
                        _error = new System.Exception(error);
                        _lockedCoroutines.Remove(_lockId, coroutine);
                        yield break;
                    }
                }
                else
                {
                    // The lock is free, so this routine becomes the only entry and runs right
                    // away.
                    _lockedCoroutines.Add(_lockId, coroutine);
                }
            }
            while (true)
            {
                try
                {
                    if (!coroutine.MoveNext())
                    {
                        // Every exit removes the routine from its queue, which lets the next
                        // waiter become first.
                        if(_lockable) _lockedCoroutines.Remove(_lockId, coroutine);
                        break;
                    }
                }
                catch (System.Exception ex)
                {
                    _error = ex;
                    if(_lockable) _lockedCoroutines.Remove(_lockId, coroutine);
                    break;
                }
                var current = coroutine.Current;

                /// Return value check
                if (current != null)
                {
                    // An exact type match is required. A subclass of T is passed on to Unity as an
                    // ordinary yield.
                    if (current.GetType() == typeof(T))
                    {
                        _returnVal = (T)current;
                        if(_lockable) _lockedCoroutines.Remove(_lockId, coroutine);
                        yield break;
                    }
                }
                // Values that don't match, including null, are forwarded so Unity still handles
                // waits such as WaitForSeconds.
                yield return coroutine.Current;
            }
        }
    }
}
