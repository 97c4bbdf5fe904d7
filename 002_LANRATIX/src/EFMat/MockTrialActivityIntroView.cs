/*
 * Intro view whose present, dismiss and listener steps do nothing apart from one log line, so it
 * shows and wires no elements of its own.
 */
using ZENTANOR;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMat{
	/*
		MockTrialActivityIntroView.
	 */
	public class MockTrialActivityIntroView : EFmatUFOTaskIntroView {
		protected override bool DoPresent () {
			Debug.Log ("[MockTrialActivityIntroView] DoPresent\n");
			return false;
		}

		protected override bool DoDismiss () {
			return false;
		}

		protected override void AddListeners () {
		}

		protected override void RemoveListeners () {
		}

		protected virtual void TappedButton (int index) {
		}
	}
}
