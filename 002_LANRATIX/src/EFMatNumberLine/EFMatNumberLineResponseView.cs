/*
 * Runs the number-line response: the participant drags a marker, and the view records the first
 * and final drop positions, the first-drag time and the response time. PreparePresent builds the
 * line view, DoPresent resets state and arms the drag handler, and the responder's startup
 * callback shows submit disabled until the first drop. The response ends either at the drop or on
 * submit. The responder then reads results through the getters, and feedback is handed to the
 * number-line view.
 */
using UnityEngine;
using TaskPattern;
using System;
using RALNOFEN.Audio;
using ZENTANOR;
using RALNOFEN.Utility;
using TMPro;
using ILC.UI;
using DG.Tweening;

namespace EFMatNumberLine {
	public class EFMatNumberLineResponseView : GeneralTaskResponseView, ITaskTrialFeedback {
		private float selectedAnswer;
		private double firstClick;
		private float firstAnswer;
		private float finalAnswer;
		private double responseTime;
		/// <summary>
		/// Stays false until the first drag ends, which ties firstClick and firstAnswer to the
		/// first attempt only.
		/// </summary>
		private bool firstTimeClicked;
		private bool isPractice;

		protected EFMatNumberLineView _numberLineView;
		protected Action<ITaskTrialFeedback> _trialFeedbackDone;

		private EFMatNumberLineResponseViewElements _elements => Elements as EFMatNumberLineResponseViewElements;
		private EFMatNumberLineResponseViewConfig _config => Config as EFMatNumberLineResponseViewConfig;



		protected override void PreparePresent() {
			firstTimeClicked = false;
			CreateNumberLine();
		}

		protected override bool DoPresent() {
			_elements.container.gameObject.SetActive(true);
			_elements.pip.gameObject.SetActive(false);
			// -1 marks "no selection" until Done stores one.
			_selectedButtonNum = -1;
			SetupDragAndDrop();
			return false;
		}

		public override void ResponderFinishedStartup() {
			Debug.Log("[*] [EFMatNumberLineResponseView] DidPresent\n");
			ShowSubmit(_config.useSubmit);
			EnableSubmit(false);
		}

		private void SetupDragAndDrop() {
			_elements.dragAndDropper.Init();
			// The line's size and position must be set before dragging starts, because
			// ConstrainPos and SnapYPos read them.
			_elements.dragAndDropper.SetContstraintProps(_numberLineView.LineSize(), _numberLineView.LinePosition());
			_elements.dragAndDropper.SetActions(OnDragStarted, null, OnDragEnded);
			_elements.dragAndDropper.EnableDrag(true);
		}

		private void CreateNumberLine() {
			if(_numberLineView == null)
				_numberLineView = new EFMatNumberLineView();
			_numberLineView.SetElements(_elements.numberLineViewElements);
		}

		private void OnDragStarted() {
			_elements.pip.gameObject.SetActive(true);

			// Recorded only until the first drag has ended, so this holds the start time of the
			// first attempt.
			if(!firstTimeClicked)
				firstClick = Epoch.Time;
		}

		private void OnDragEnded() {
			EnableSubmit(true);
			_elements.pip.gameObject.SetActive(false);

			if(!firstTimeClicked) {
				firstAnswer = _elements.dragAndDropper.Value();
				firstTimeClicked = true;
			}

			// Value() is 0 at the line's left end and 1 at its right end.
			finalAnswer = _elements.dragAndDropper.Value();

			// With submit, the marker snaps onto the line over 0.2 seconds and waits for the
			// button. Without submit, the drop itself ends the response.
			if(_config.useSubmit) {
				_elements.pip.gameObject.SetActive(true);
				_elements.dragAndDropper.SnapToLine(0.2f);
			} else {
				Done();
			}

		}

		protected override void AddListeners() {
			base.AddListeners();
			// The only button is submit, so index 0 is passed.
			_elements.button.onClick.AddListener(() => TappedButton(0));
			EnableButtons(true);
		}

		protected override void RemoveListeners() {
			base.RemoveListeners();
			_elements.button.onClick.RemoveAllListeners();
			EnableButtons(false);
		}

		private void EnableButtons(bool enable) {
			_elements.button.enabled = enable;
			EnableSubmit(enable);
		}

		private void EnableSubmit(bool enable) {
			// When submit is not used, this leaves the button's state and opacity untouched.
			if(!_config.useSubmit)
				return;

			if(enable)
				ShowSubmit(true);

			_elements.button.enabled = enable;
			// Dims the button to half opacity while it is disabled.
			_elements.submitButtonCanvasGroup.alpha = enable ? 1 : 0.5f;
		}

		private void ShowSubmit(bool show) {
			_elements.button.gameObject.SetActive(show);
		}

		protected override void TappedButton(int index) {
			EnableButtons(false);
			Done();
		}

		private void Done() {
			responseTime = Epoch.Time;
			_selectedButtonNum = (int)finalAnswer;
			// Read before ReturnToHome, because the marker's drop position is lost once it is sent
			// home.
			selectedAnswer = _elements.dragAndDropper.Value();
			_elements.dragAndDropper.ReturnToHome();
			ResponseDone();
		}

		public void HandleTimeout() {
			Debug.Log("[EFMatNumberLine] HandleTimeout\n ");
			_elements.dragAndDropper.ReturnToHome();
		}

		public float GetSelectedChoiceValue() {
			return selectedAnswer;
		}

		public double GetFirstClick() {
			return firstClick;
		}

		public double GetResponseTime() {
			return responseTime;
		}

		public float GetFirstAnswer() {
			// For whole-number items the fraction is scaled by 1000, so 0.42 becomes 420; other
			// items return the raw 0-to-1 fraction.
			if(_config.itemConfig.numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers)
				return firstAnswer * 1000;

			return firstAnswer;
		}

		public float GetFinalAnswer() {
			if(_config.itemConfig.numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers)
				return finalAnswer * 1000;

			return finalAnswer;
		}

		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
			_trialFeedbackDone = done;
			// done is invoked and cleared before the markers are shown, so the later callback from
			// ShowFeedback finds a null field and invokes nothing.
			HideUI();
			PresentTrialFeedbackDone();

			EFMatNumberLineFeedbackProperties feedbackProperties = properties as EFMatNumberLineFeedbackProperties;
			_numberLineView.ShowFeedback(feedbackProperties.targetPercent, feedbackProperties.selectedPercent, feedbackProperties.timingConfig.markDisplayTime, feedbackProperties.isTimeout, isPractice, PresentTrialFeedbackDone);
		}

		private void PresentTrialFeedbackDone() {
			_trialFeedbackDone?.Invoke(this);
			_trialFeedbackDone = null;
		}

		/// <summary>
		/// Dragging is disabled so the marker cannot move during feedback.
		/// </summary>
		private void HideUI() {
			_elements.dragAndDropper.EnableDrag(false);
			_elements.pip.gameObject.SetActive(false);
		}
	}
}
