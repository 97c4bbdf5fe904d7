/*
 * Activity that builds a mock trial activity view, attaches the trial view supplied by the
 * configured provider, and plays it. A view event dismisses the view and ends the activity.
 */
namespace EFMat{
	public class MockTrialActivity : EFMatTroActivity {
		protected MockTrialActivityConfig _config => Config as MockTrialActivityConfig;
		protected override void PlayActivity () {
			_view.Play ();
		}
		protected override void CreateView () {
			if (View == null) {
				View = new MockTrialActivityView().SetMockTrialView(MockTrialView());
			}
		}

		protected EFMatMockTrialView MockTrialView(){
			if(_config == null){
				return null;
			}
			if(_config.mockTrialProvider == null){
				return null;
			}
			// With no config or no provider this returns null, and the activity view then presents
			// no mock trial.
			return _config.mockTrialProvider.MockTrialView();
		}

        protected override void SetViewConfig () {
			View.SetConfig(new MockTrialActivityViewConfig {
				autoContinueAfterDelay = false,
				autoContinueDelayDuration = 5f,
				infoViewConfig = _config.infoViewConfig,
			});
		}

		protected override void OnViewEvent (TaskPattern.ITaskView sender) {
			_view.Dismiss(SomeDone);
			End();
		}

        protected override void PlayActivityDone () {
	        _view.Dismiss(null);
        }

		protected void SomeDone(TaskPattern.ITaskView sender){
		}
	}
}
