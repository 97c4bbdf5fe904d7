/*
 * Draws the number line's feedback markers and reports the line's size and position from the bar.
 * For practice, ShowFeedback places the dropped and target markers; otherwise it places none.
 * After the given duration it hides both markers and calls done once. Its timers run as coroutines
 * on the elements component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using System;
namespace EFMatNumberLine {
	public class EFMatNumberLineView : GeneralTaskView {
		private MeshRenderer _renderer;
		private Action _feedbackDone;
		private EFMatNumberLineViewElements _elements => Elements as EFMatNumberLineViewElements;

		public void ShowFeedback(float correctPercent, float responsePercent, float duration, bool isTimeout, bool isPractice, Action done) {
			_feedbackDone = done;

			if(isPractice) {
				// On timeout there was no drop, so only the target marker is shown.
				if(!isTimeout)
					ShowDropped(responsePercent);

				ShowTarget(correctPercent);
			}

			RunFunctionAfterTime(duration, ShowFeedbackDone);
		}

		private void ShowFeedbackDone() {
			HideDropped();
			HideTarget();
			_feedbackDone?.Invoke();
			_feedbackDone = null;
		}

		private void ShowDropped(float percent) {
			_elements.markerDrop.gameObject.SetActive(true);
			_elements.markerDrop.position = new Vector3(PositionFromPercent(percent), _elements.markerDrop.position.y, _elements.markerDrop.position.z);
		}

		private void HideDropped() {
			_elements.markerDrop.gameObject.SetActive(false);
		}

		private void ShowTarget(float percent) {
			_elements.markerCorrect.gameObject.SetActive(true);
			_elements.markerCorrect.position = new Vector3(PositionFromPercent(percent), _elements.markerCorrect.position.y, _elements.markerCorrect.position.z);
		}

		private void HideTarget() {
			_elements.markerCorrect.gameObject.SetActive(false);
		}

		private float PositionFromPercent(float percent) {
			var lineSize = LineSize();
			// Maps a 0-to-1 fraction to world x with the line centered at 0; width 10 and 0.3 give
			// 3 - 5 = -2. This is the inverse of the drag handler's Value.
			return lineSize.x * percent - lineSize.x/2;
		}

		public float PercentFromPosition(Vector3 position) {
			Debug.Log("position: " + position.ToString() + ", size: " + LineSize().ToString() + "\n");
			
			return 1;
		}

		public Vector3 LineSize() {
			if(_renderer == null)
				_renderer = _elements.bar.GetComponent<MeshRenderer>();

			return _renderer.bounds.size;
		}

		public Vector3 LinePosition() {
			return _elements.bar.transform.position;
		}

		public void RunFunctionAfterTime(float timeInSeconds, Action callback) {
			// Stopping all coroutines first means a new timer replaces any pending one, whose
			// callback then never runs.
			_elements.StopAllCoroutines();
			_elements.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
		}

		public IEnumerator TimedCoroutine(float timeInSeconds, Action callback) {
			var endTime = Time.time + timeInSeconds;
			// The do-while loop waits at least one frame, even when the duration is zero.
			do {
				yield return null;
			} while(Time.time < endTime);

			callback.Invoke();
		}
	}
}
