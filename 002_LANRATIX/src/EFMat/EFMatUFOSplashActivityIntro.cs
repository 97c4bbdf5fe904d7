using UnityEngine;

namespace EFMat{
	/*
		EFMatUFOSplashActivityIntro handles the delegate/service methods for the splash activity in a UFO - meaning activity and task intro.
	 */
	public class EFMatUFOSplashActivityIntro : EFMatUFOActivityIntro {

		protected override EFMatTroActivity CreateActivity () {
			return new EFMatSplashActivity ();
		}

		protected override void ConfigureActivity () {
			Activity?.Configure (new EFMatSplashActivityConfig {
				activityViewElements = _config.activityViewElements
			});
		}

		/// <summary>
		/// When the activity controls the UFO, the "in" sequence is skipped and completion is
		/// reported at once.
		/// </summary>
		protected override void PlayIntroSequence () {

			if(ActivityControlsUFO()){
				PlayIntroSequenceDone();
				return;
			}

			_view.PlaySequenceWithId ("in", PlayIntroSequenceDone);
		}

		/// <summary>
		/// Skipped in the same case, which leaves the intro panel untouched.
		/// </summary>
		protected override void SetIntroPanelContent () {
			if(ActivityControlsUFO()){
				return;
			}
			base.SetIntroPanelContent();
		}

		/// <summary>
		/// There is no outro sequence. Completion is reported immediately.
		/// </summary>
		protected override void PlayOutroSequence () {
			PlayOutroSequenceDone();
		}
	}
}
