using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LANRATIX.ACE.Core.AdvancedCoroutine
{
	/// <summary>
	/// Lock queue.
	/// 
	/// This helper class creates and manages a dictionary of coroutine queues, useful 
	/// to set conditional triggers for coroutines in case they need to be locked.
	/// 
	/// Locking coroutines can give them dependency on each other when it's absolutely necessary to have a non-parallel execution.
	/// </summary>
	public class LockQueue
	{
		/// <summary>
		/// The queue of different coroutines waiting to be executed in this lock list.
		/// </summary>
		private Dictionary<string, List<IEnumerator>> LockedCoroutines { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="LockQueue"/> class.
		/// </summary>
		public LockQueue ()
		{
			LockedCoroutines = new Dictionary<string, List<IEnumerator>> ();
		}

		/// <summary>
		/// Check if the LockList contains the specfied coroutine.
		/// </summary>
		/// <returns><c>true</c>, if LockList contains specfied coroutine, <c>false</c> otherwise.</returns>
		/// <param name="lockId">Lock identifier.</param>
		public bool Contains (string lockId)
		{
			// A key exists only while its list is non-empty, because Remove drops empty lists. So
			// Contains means the lock is held.
			return LockedCoroutines.ContainsKey (lockId);
		}

		/// <summary>
		/// Returns if the specified coroutine is the first in the queue
		/// </summary>
		/// <returns><c>true</c>, if coroutine is first in queue, <c>false</c> otherwise.</returns>
		/// <param name="lockId">Lock identifier.</param>
		/// <param name="coroutine">Coroutine.</param>
		public bool First (string lockId, IEnumerator coroutine)
		{
			bool flag = false;

			if (Contains (lockId) && LockedCoroutines [lockId].Count > 0) {
				// Compares enumerator references. Index 0 is the routine allowed to run.
				flag = (LockedCoroutines [lockId] [0] == coroutine);
			}

			return flag;
		}

		/// <summary>
		/// Adds a new lock queue, or add a specified coroutine to the selected lock queue.
		/// </summary>
		/// <param name="lockId">Lock identifier.</param>
		/// <param name="coroutine">Coroutine.</param>
		public void Add (string lockId, IEnumerator coroutine)
		{
			if (!LockedCoroutines.ContainsKey (lockId)) {
				LockedCoroutines.Add (lockId, new List<IEnumerator> ());
			}

			// Duplicate adds are ignored, so a routine keeps its original place in the queue.
			if (!LockedCoroutines [lockId].Contains (coroutine)) {
				LockedCoroutines [lockId].Add (coroutine);
			}
		}

		/// <summary>
		/// Remove the specified coroutine from an specified lock queue.
		/// 
		/// If the queue is empty after this action, the queue is destroyed.
		/// </summary>
		/// <param name="lockId">Lock identifier.</param>
		/// <param name="coroutine">Coroutine.</param>
		public bool Remove (string lockId, IEnumerator coroutine)
		{
			bool flag = false;

			if (LockedCoroutines.ContainsKey (lockId)) {
				if (LockedCoroutines [lockId].Contains (coroutine)) {
					flag = LockedCoroutines [lockId].Remove (coroutine);
				}

				// When the list empties, the result comes from removing the key. Otherwise it
				// comes from removing the routine, and is false if the routine was not in the
				// list.
				if (LockedCoroutines [lockId].Count == 0) {
					flag = LockedCoroutines.Remove (lockId);
				}
			}

			return flag;
		}
	}
}
