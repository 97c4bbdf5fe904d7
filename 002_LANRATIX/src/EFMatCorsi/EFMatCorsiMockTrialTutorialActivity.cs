/*
 * Builds the Corsi tutorial activity's view around the mock trial view. Its config continues
 * automatically after sequences without waiting for the user, reuses the activity's info view
 * settings and passes isComplex through to the view.
 */
using UnityEngine;
using TaskPattern;
using EFMat;

namespace EFMatCorsi
{
	public class EFMatCorsiMockTrialTutorialActivity : MockTrialActivity
	{
		public bool isComplex = false;
		protected override void CreateView () {
			if (View == null) {
				View = new EFMatCorsiMockTrialTutorialActivityView ().SetMockTrialView(MockTrialView ());
			}
		}

		protected override void SetViewConfig () {
			View.SetConfig (new EFMatCorsiMockTrialTutorialActivityViewConfig {
				autoContinueAfterSequences = true,
				waitForUserToContinue = false,
				infoViewConfig = _config.infoViewConfig,
				isComplex = isComplex
			});
		}
	}
}
