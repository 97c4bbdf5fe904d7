/*
 * Builds the mock trial activity's view once around the base mock trial view. It sets the view to
 * continue automatically after its sequences without waiting for the user, and reuses the info
 * view settings from the activity config.
 */
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineMockTrialTutorialActivity : MockTrialActivity {
		protected override void CreateView() {
			if(View == null) View = new EFMatNumberLineMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
		}

		protected override void SetViewConfig() {
			View.SetConfig(new MockTrialActivityViewConfig{ 
				autoContinueAfterSequences = true,
				waitForUserToContinue = false,
				infoViewConfig = _config.infoViewConfig
			});
		}
	}
}
