/*
 * Builds the flanker mock-trial tutorial activity. It creates its view once, around the base mock
 * trial view, and sets it to continue automatically after sequences without waiting for the user,
 * reusing the info view config from its own config.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialTutorialActivity : MockTrialActivity
    {
        protected override void CreateView()
        {
            if (View != null) {
                return;
            }
            View = new EFMatFlankerMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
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
