/*
 * Runs the magnitude tutorial as a mock trial activity: it lazily builds the tutorial view bound
 * to the mock trial view and configures it to continue through sequences without waiting for the
 * user.
 */
using UnityEngine;
using TaskPattern;
using ZENTANOR;
using EFMat;
using LightJson;

namespace EFMatMagnitude {
	public class EFMatMagnitudeMockTrialTutorialActivity : MockTrialActivity {

		protected override void CreateView () {
			if(View == null) {
				View = new EFMatMagnitudeMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
			}
		}

		protected override void SetViewConfig () {
			View.SetConfig(new MockTrialActivityViewConfig {
				autoContinueAfterSequences = true,
				waitForUserToContinue = false,
				infoViewConfig = _config.infoViewConfig
			});
		}
	}
}
