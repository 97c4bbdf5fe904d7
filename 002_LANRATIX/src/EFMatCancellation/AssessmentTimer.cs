using System;
using RALNOFEN.Utility;
using TMPro;
using UnityEngine;

namespace EFMatCancellation
{
	// Counts down the time of a timed block (Cancellation) or assessment (Fluency) on the game clock.
	// The count goes on while the timer is hidden; the label, if any, shows the whole seconds left.
	public class AssessmentTimer : MonoBehaviour
	{
		public TMP_Text label;

		private float _endTime;
		private bool _running;
		private Action _done;
		private Coroutine _doneCoroutine;

		public bool HasBeenStarted { get; private set; }

		public void StartTimer(float seconds, Action done)
		{
			KillTimer();
			HasBeenStarted = true;
			_running = true;
			_endTime = Time.time + seconds;
			_done = done;
			_doneCoroutine = CoroutineUtility.RunFunctionAfterTime(seconds, TimerDone);
			ShowRemainingTime();
		}

		public float GetRemainingTime()
		{
			return _running ? Mathf.Max(0f, _endTime - Time.time) : 0f;
		}

		// Stops the count; the timer can then be started afresh
		public void KillTimer()
		{
			if (_doneCoroutine != null)
			{
				CoroutineUtility.Mono.StopCoroutine(_doneCoroutine);
				_doneCoroutine = null;
			}
			_running = false;
			_done = null;
			HasBeenStarted = false;
		}

		private void TimerDone()
		{
			_doneCoroutine = null;
			_endTime = Time.time;
			ShowRemainingTime();
			Action done = _done;
			_done = null;
			done?.Invoke();
		}

		private void Update()
		{
			if (_running)
			{
				ShowRemainingTime();
			}
		}

		private void ShowRemainingTime()
		{
			if (label != null)
			{
				label.text = Mathf.CeilToInt(GetRemainingTime()).ToString();
			}
		}
	}
}
