/*
 * Presents a trial's stimulus: the number line with its min and max labels, plus one item view
 * showing the target number. The item view is built once and reused. Normal feedback hides the
 * stimulus and reports done at once. Timeout feedback waits for the item view's highlight to
 * finish before reporting. Dismiss stops coroutines on the elements and hides the stimulus and the
 * line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using System;

namespace EFMatNumberLine {
	public class EFMatNumberLineStimulusView : GeneralTaskView, ITaskTrialFeedback {
		private readonly float _cueTime = 1f;

		private EFMatNumberLineStimulusViewElements _elements => Elements as EFMatNumberLineStimulusViewElements;
		private EFMatNumberLineStimulusViewConfig _config => Config as EFMatNumberLineStimulusViewConfig;
		private IEnumerator _timer;
		private EFMatNumberLineStimulusItemView _stimView;
		private Action<ITaskTrialFeedback> _timeoutFeedbackDone;

		protected override void PreparePresent() {
			CreateSubviews();
		}

		private void CreateSubviews() {
			// Created lazily in PreparePresent, so it exists before DoPresent calls ShowSubviews.
			if(_stimView == null)
				_stimView = CreateSubview(_elements.itemViewElements);
		}

		private EFMatNumberLineStimulusItemView CreateSubview(EFMatNumberLineStimulusItemViewElements elements) {
			EFMatNumberLineStimulusItemView view = new EFMatNumberLineStimulusItemView();
			view.SetElements(elements);

			return view;
		}

		protected override bool DoPresent() {
			_elements.container.gameObject.SetActive(true);

			ShowSubviews(true);
			_elements.numberLineViewElements.container.gameObject.SetActive(true);
			SetNumberLineLabels();
			PresentSubview(_stimView, SubviewConfig(_config.itemConfig));
			return false;
		}

		private void SetNumberLineLabels() {
			_elements.numberLineViewElements.labelMin.text = _config.itemConfig.numberLineMin.ToString();
			_elements.numberLineViewElements.labelMax.text = _config.itemConfig.numberLineMax.ToString();
		}

		private EFMatNumberLineStimulusItemViewConfig SubviewConfig(EFMatNumberLineItemConfig itemConfig) {
			return new EFMatNumberLineStimulusItemViewConfig {
				isWholeNumber = itemConfig.denominator == 0,
				numerator = itemConfig.numeratorString,
				denominator = itemConfig.denominatorString
			};
		}

		private void PresentSubview(EFMatNumberLineStimulusItemView subview, EFMatNumberLineStimulusItemViewConfig itemConfig) {
			subview.SetConfig(itemConfig);
			subview.Present();
		}

		private void ShowSubviews(bool show) {
			_stimView.Show(show);
		}

		private void DismissStims() {
			ShowSubviews(false);
		}

		protected override bool DoDismiss() {
			// Stops any timers still running on the elements component before hiding.
			_elements.StopAllCoroutines();
			DismissStims();
			_elements.numberLineViewElements.container.gameObject.SetActive(false);
			return false;
		}

		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
			EFMatNumberLineFeedbackProperties feedbackProperties = properties as EFMatNumberLineFeedbackProperties;
			if(feedbackProperties.isTimeout) {
				DoTimeoutFeedback(feedbackProperties, done);
			} else {
				DoNormalFeedback(feedbackProperties, done);
			}
		}
	
		private void DoNormalFeedback(EFMatNumberLineFeedbackProperties feedbackProperties, Action<ITaskTrialFeedback> done) {
			ShowSubviews(false);
			// Hides the target number and reports done immediately, with no delay.
			done?.Invoke(this);
		}

		private void DoTimeoutFeedback(EFMatNumberLineFeedbackProperties feedbackProperties, Action<ITaskTrialFeedback> done) {
			_timeoutFeedbackDone = done;
			_stimView.ShowTimedOut(feedbackProperties, DoTimeoutFeedbackDone);
		}

		private void DoTimeoutFeedbackDone() {
			// The field is cleared before invoking, so a new timeout feedback started from the
			// callback keeps its own action.
			var temp = _timeoutFeedbackDone;
			_timeoutFeedbackDone = null;
			temp?.Invoke(this);
		}
	}
}
