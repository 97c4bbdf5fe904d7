using EFMat;

namespace EFMatFluency
{
    public class EFMatFluencyMockTrialTutorialActivity : MockTrialActivity
    {
        protected override void CreateView()
        {
            if (View == null)
            {
                var view = new EFMatFluencyMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
                View = view;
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
