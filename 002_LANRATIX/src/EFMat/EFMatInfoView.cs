/*
 * Drives a panel with title, body and tip text that finishes either when its continue button is
 * tapped or, if the config enables it, after a timed delay. Presenting shows the content, copies
 * the config text into the elements and starts the delay. Tapping and the delay both reach
 * ViewDone, which cancels any pending delay and then calls the action given to SetDoneAction.
 * Dismissing clears that action and hides the content.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

namespace EFMat{
/*
	EFMatInfoView shows a title, body and tip with a continue button.
*/
	public class EFMatInfoView : TaskPattern.GeneralTaskView {

		private Coroutine _autoContinueDelayCoroutine;

		/// <summary>
		/// Both casts yield null when the assigned object is of another type, and members below
		/// that read _elements without a check then throw.
		/// </summary>
		protected EFMatInfoViewElements _elements => Elements as EFMatInfoViewElements;
		protected EFMatInfoViewConfig _config => Config as EFMatInfoViewConfig;

		protected Button ContinueButton => _elements == null ? null : _elements.continueButton;

		protected Action DoneAction {get;private set;}
		protected override bool DoPresent() {
			ShowContainers(true);
			ApplyConfig();
			PresentAux();
			return false;
		}

		protected override bool DoDismiss() {
			DoneAction = null;
			DismissAux();
			ShowContainers(false);
			return false;
		}

		protected virtual void ShowContainers(bool show){
			_elements.content.gameObject.SetActive(show);
		}

		protected void ApplyConfig(){
			if(_config == null){
				return;
			}
			SetTitle(_config.title);
			SetBody(_config.body);
			SetTip(_config.tip);
			SetButtonLabel(_config.buttonLabel);
			// StartAutoContinueDelay is reached only from here, after the null check, because it
			// reads _config without one.
			StartAutoContinueDelay();
		}

		protected virtual void PresentAux(){}

		protected virtual void DismissAux(){}

		public void SetTitle(string title){
			if(_elements.title == null){
				return;
			}
			_elements.title.text = title;
		}

		public void SetBody(string body){
			if(_elements.body == null){
				return;
			}
			_elements.body.text = body;
		}

		public void SetTip(string tip){
			if(_elements.tip == null){
				return;
			}
			_elements.tip.text = tip;
		}

		public void SetButtonLabel(string buttonLabel){}

		protected void StartAutoContinueDelay(){
			if(_config.autoContinueAfterDelay == false){
				return;
			}
			// Cancelling first keeps at most one delay pending, so presenting twice does not
			// finish the view twice.
			CancelAutoContinueDelay();
			_autoContinueDelayCoroutine = RunAfterDelay(_config.autoContinueDelayDuration,AutoContinueDelayDone);
		}

		protected void CancelAutoContinueDelay(){
			if(_autoContinueDelayCoroutine == null){
				return;
			}
			CancelCoroutine(_autoContinueDelayCoroutine);
			_autoContinueDelayCoroutine = null;
		}


		protected virtual void AutoContinueDelayDone(){
			ViewDone();
		}

		public EFMatInfoView SetDoneAction(Action done){
			DoneAction = done;
			return this;
		}

		protected override void AddListeners () {
			if (ContinueButton == null) {
				return;
			}
			// Clearing first stops a second AddListeners call from registering TappedButton twice,
			// and it also drops any other listeners on that button.
			RemoveListeners ();
			ContinueButton.onClick.AddListener (TappedButton);
		}

		protected override void RemoveListeners () {
			if (ContinueButton == null) {
				return;
			}
			ContinueButton.onClick.RemoveAllListeners ();
		}

		protected void TappedButton(){
			ViewDone();
		}

		protected void ViewDone(){
			CancelAutoContinueDelay();
			DoneAction?.Invoke();
		}
	}
}
