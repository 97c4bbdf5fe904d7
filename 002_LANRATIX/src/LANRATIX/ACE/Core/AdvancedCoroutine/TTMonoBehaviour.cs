using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LANRATIX.ACE.Core.AdvancedCoroutine
{
    /// <summary>
    /// TT mono behavior.
    /// This modified version of MonoBehaviour supports return values for coroutines
	/// and lockable coroutines. A coroutine can get its run halted until another different
    /// coroutine has finished its business and it's ready to launch.
    /// </summary>
    public class TTMonoBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Created on the first locked start and shared by every locked coroutine on this
        /// behaviour. Lock ids therefore apply only within this component.
        /// </summary>
        private LockQueue LockedCoroutineQueue { get; set; }
	
        /// <summary>
        /// Starts a Coroutine that allows a return type.
        /// </summary>
        /// <returns>The coroutine.</returns>
        /// <param name="coroutine">Same as in Unity function.</param>
        /// <typeparam name="T">Type of return object.</typeparam>
        public Coroutine<T> StartCoroutine<T>(IEnumerator coroutine)
        {
            // Unity runs the wrapper's InternalRoutine, not the raw enumerator, which lets the
            // wrapper capture the value and any error.
            var wrapper = new Coroutine<T>();
            wrapper.CoroutineRef = StartCoroutine(wrapper.InternalRoutine(coroutine));
            return wrapper;
        }
		
        /// <summary>
        /// List of a series of lockable coroutines.
        /// A locked coroutine continues its store execution after the other coroutines
        /// have fulfilled its tasks.
        /// </summary>
        /// <returns>The coroutine.</returns>
        /// <param name="coroutine">Same as the unity one.</param>
        /// <param name="lockID">Coroutine identifier</param>
        /// <param name="waitTime">Wait time.</param>
        /// <typeparam name="T">Coroutine type.</typeparam>
        public Coroutine<T> StartCoroutine<T>(IEnumerator coroutine, string lockID, float waitTime = 10.0f)
        {
            // Routines that share a lockID run one after another. A waiter gives up with an error
            // after waitTime seconds. With waitTime 0 the call is dropped if the lock is busy.
            if (LockedCoroutineQueue == null)
                LockedCoroutineQueue = new LockQueue();
			
            var wrapper = new Coroutine<T>(lockID, waitTime, LockedCoroutineQueue);
            wrapper.CoroutineRef = StartCoroutine(wrapper.InternalRoutine(coroutine));
            return wrapper;
        }
    }
}
