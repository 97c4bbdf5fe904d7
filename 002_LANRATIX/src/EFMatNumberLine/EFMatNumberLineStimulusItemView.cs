/*
 * Shows the trial's target number, either as a whole number in one label or as a fraction in
 * numerator and denominator labels, as the config chooses. On timeout it shows a red outline for
 * the highlight time, then clears it and calls the done action once.
 */
using UnityEngine;
using TaskPattern;
using TMPro;
using System;

namespace EFMatNumberLine {
	public class EFMatNumberLineStimulusItemView : GeneralTaskView {
		private Coroutine _feedbackCoroutine;
		private Action _showTimedOutDone;

		private EFMatNumberLineStimulusItemViewElements _elements => Elements as EFMatNumberLineStimulusItemViewElements;
		private EFMatNumberLineStimulusItemViewConfig _config   => Config as EFMatNumberLineStimulusItemViewConfig;

		protected override bool DoPresent() {
			_elements.container.gameObject.SetActive(true);

			if(_config.isWholeNumber) {
				ShowWholeNumber();
				return false;
			}
			
			ShowFraction();
			return false;
		}

		private void ShowWholeNumber() {
			_elements.wholeNumberContainer.gameObject.SetActive(true);
			_elements.labelWholeNumber.text = _config.numerator;
		}

		private void ShowFraction() {
			_elements.fractionContainer.gameObject.SetActive(true);
			_elements.labelNumerator.text = _config.numerator;
			_elements.labelDenominator.text = _config.denominator;
		}

		public void Show(bool show) {
			_elements.container.gameObject.SetActive(show);
		}

		private void ShowRedOutline(bool show) {
			_elements.outline.gameObject.SetActive(show);
		}

		public void ShowTimedOut(EFMatNumberLineFeedbackProperties feedbackProperties, Action done) {
			_showTimedOutDone = done;
			ShowRedOutline(true);
			// Any earlier highlight timer is cancelled first, so only one timer fires the done
			// action.
			CancelCoroutine(_feedbackCoroutine);
			_feedbackCoroutine = RunAfterDelay(feedbackProperties.timingConfig.highlightTime, ShowTimedOutDone);
		}

		private void ShowTimedOutDone() {
			ShowRedOutline(false);
			_feedbackCoroutine = null;
			// The field is cleared before invoking, so a callback that starts a new timed-out
			// display keeps its own action.
			var temp = _showTimedOutDone;
			_showTimedOutDone = null;
			temp?.Invoke();
		}
	}
}
