/*
 * Tutorial activity for the summing task: it builds its view around the mock trial view and sets
 * it to move on after each sequence without waiting for the user to continue.
 */
using TaskPattern;

namespace EFMatPasat {
    public class EFMatPasatMockTrialTutorialActivity : EFMat.MockTrialActivity {
        protected override void CreateView() {
            if (View == null) {
                View = new EFMatPasatMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
            }
        }

        protected override void SetViewConfig() {
            View.SetConfig(new EFMat.MockTrialActivityViewConfig {
                autoContinueAfterSequences = true,
                waitForUserToContinue = false,
                infoViewConfig = _config.infoViewConfig
            });
        }
    }
}
