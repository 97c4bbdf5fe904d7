/*
 * Mock-trial tutorial activity whose view wraps the mock trial view returned by MockTrialView().
 * Its view config continues after sequences automatically, does not wait for the user, and reuses
 * this activity's info view settings.
 */
using EFMat;

namespace EFMatFluency
{
    public class EFMatFluencyMockTrialTutorialActivity : MockTrialActivity
    {
        protected override void CreateView()
        {
            if (View == null)
            {
                View = new EFMatFluencyMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
            }
        }

        protected override void SetViewConfig()
        {
            View.SetConfig(new MockTrialActivityViewConfig
            {
                autoContinueAfterSequences = true,
                waitForUserToContinue = false,
                infoViewConfig = _config.infoViewConfig
            });
        }
    }
}
