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
            MockTrialActivityView _view = new EFMatFlankerMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
            ITaskView baseView = _view;
            View = _view;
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
