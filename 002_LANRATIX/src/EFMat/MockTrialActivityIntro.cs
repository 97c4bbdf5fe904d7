/*
 * Intro that takes its mock trial activity from a configured provider when one yields an activity,
 * otherwise creating a new one, and passes elements, provider and info config on to it. When the
 * activity controls the UFO, the intro panel content and the in sequence are skipped. The outro
 * plays the out sequence before completing.
 */
using UnityEngine;
namespace EFMat{
	public class MockTrialActivityIntro : EFMatUFOActivityIntro {

        protected MockTrialActivityIntroConfig _config => Config as MockTrialActivityIntroConfig;

		protected MockTrialActivity ActivityFromProvider(){
			if(_config == null){
				return null;
			}
			if(_config.activityProvider == null){
				return null;
			}
			return _config.activityProvider.MockTrialActivity();
		}

		protected override EFMatTroActivity CreateActivity () {
			// The provider caches its activity, so repeated calls return the same instance; a base
			// provider returns null and a new MockTrialActivity is used instead.
			MockTrialActivity fromProvider = ActivityFromProvider();
			if(fromProvider != null){
				return fromProvider;
			}
			return new MockTrialActivity();
		}

		protected override void ConfigureActivity () {
			Activity?.Configure (new MockTrialActivityConfig {
                activityViewElements = _config.activityViewElements,
                mockTrialProvider = _config.mockTrialProvider,
                infoViewConfig = _config.infoViewConfig,
			});
		}

		protected override void PlayIntroSequence () {

			if(ActivityControlsUFO()){
				PlayIntroSequenceDone();
				return;
			}

			_view.PlaySequenceWithId ("in", PlayIntroSequenceDone);
		}

		protected override void SetIntroPanelContent () {
			if(ActivityControlsUFO()){
				return;
			}
			base.SetIntroPanelContent();
		}

		protected override void PlayOutroSequence () {
			_view.PlaySequenceWithId ("out", PlayOutroSequenceDone);
		}

        protected override void DoDismiss () {
			Debug.Log ("[MockTrialActivityIntro] DoDismiss\n");
			CancelAutoplayDelay ();
			View?.Dismiss (DismissDone);
		}
	}
}
