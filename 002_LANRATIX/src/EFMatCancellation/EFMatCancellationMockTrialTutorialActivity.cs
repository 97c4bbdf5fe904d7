/*
 * Runs the tutorial version of the mock-trial activity, built on the same mock trial view as the
 * plain activity. It swaps in a view config that plays its sequences through without stopping.
 */
using EFMat;
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationMockTrialTutorialActivity : MockTrialActivity
    {
        protected override void CreateView()
        {
            if (View == null)
            {
                View = new EFMatCancellationMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
            }
        }

        protected override void SetViewConfig()
        {
            // A fresh config is built here, so only infoViewConfig comes from _config and every
            // other field keeps its default.
            View.SetConfig(new MockTrialActivityViewConfig()
            {
                autoContinueAfterSequences = true,
                waitForUserToContinue = false,
                infoViewConfig = _config.infoViewConfig
            });
        }
    }
}
