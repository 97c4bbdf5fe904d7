/*
 * Tutorial activity whose view wraps the provided mock-trial view and moves on automatically after
 * its sequences instead of waiting for the user.
 */
using EFMat;
using TaskPattern;

namespace EFMatStroop
{
    public class EFMatStroopMockTrialTutorialActivity : MockTrialActivity
    {
        protected override void CreateView()
        {
            if (View == null)
            {
                View = new EFMatStroopMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
            }
        }

        protected override void SetViewConfig()
        {
            View.SetConfig(new MockTrialActivityViewConfig()
            {
                autoContinueAfterSequences = true,
                waitForUserToContinue = false,
                infoViewConfig = _config.infoViewConfig
            });
        }
    }
}
