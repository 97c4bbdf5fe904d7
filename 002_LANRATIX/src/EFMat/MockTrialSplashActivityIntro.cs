/*
 * Mock trial intro that ends itself when its activity finishes and, on dismissal, logs, cancels
 * the autoplay delay and dismisses its view.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat{
	public class MockTrialSplashActivityIntro : MockTrialActivityIntro {
		protected override void ActivityDone (ITaskActivity activity) {
			Debug.Log ("[MockTrialSplashActivityIntro] ActivityDone\n");
			End();
		}

        protected override void DoDismiss () {
			Debug.Log ("[MockTrialSplashActivityIntro] DoDismiss\n");
			CancelAutoplayDelay ();
			View?.Dismiss (DismissDone);
		}
	}
}
