/*
 * Shows or hides a content transform and reports a tap on its continue button through the action
 * given to SetDoneAction.
 */
using System;
using TaskPattern;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EFMat{
	public class EFMatMockTrialView : GeneralTaskView {
		protected Action DoneAction{get;private set;}

		protected EFMatMockTrialViewElements _elements => Elements as EFMatMockTrialViewElements;

		protected Button ContinueButton => _elements == null ? null : _elements.continueButton;

		protected override bool DoPresent () {
			Debug.Log($"[EFMatMockTrialView] DoPresent - {Elements}\n");
			_elements.content.gameObject.SetActive(true);
			return false;
		}

		protected override bool DoDismiss () {
			// Clearing the action here means a tap after dismissal reaches no caller until
			// SetDoneAction runs again.
			DoneAction = null;
			_elements.content.gameObject.SetActive(false);
			return false;
		}

		protected override void AddListeners () {
			if (ContinueButton == null) {
				return;
			}
			// Removing first keeps TappedContinue registered once even if listeners are added more
			// than once.
			RemoveListeners ();
			ContinueButton.onClick.AddListener (TappedContinue);
		}

		protected override void RemoveListeners () {
			if (ContinueButton == null) {
				return;
			}
			ContinueButton.onClick.RemoveAllListeners ();
		}

		protected virtual void TappedContinue () {
			DoneAction?.Invoke();
		}

		public EFMatMockTrialView SetDoneAction(Action done){
			DoneAction = done;
			return this;
		}

		/// <summary>
		/// Empty virtual hook for subclasses.
		/// </summary>
		public virtual void ShowDefaultTrial () {
		}
	}
}
