using TaskPattern;
using UnityEngine;

namespace EFMat{
	/*
		EFMatUFOTutorialActivityIntro handles the delegate/service methods for the tutorial activity in a UFO - meaning activity and task intro.
	 */
	public class EFMatUFOTutorialActivityIntro : EFMatUFOActivityIntro {

		protected override EFMatTroActivity CreateActivity () {
			return new NewEFMatTutorialActivity ();
		}

		/// <summary>
		/// Only the view elements are forwarded from the intro config.
		/// </summary>
		protected override void ConfigureActivity () {
			Activity?.Configure (new NewEFMatTutorialActivityConfig {
				activityViewElements = _config.activityViewElements
			});
		}

		/// <summary>
		/// Skips the "in" sequence when the activity controls the UFO and reports done at once.
		/// </summary>
		protected override void PlayIntroSequence () {

			if(ActivityControlsUFO()){
				PlayIntroSequenceDone();
				return;
			}

			_view.PlaySequenceWithId ("in", PlayIntroSequenceDone);
		}

		/// <summary>
		/// In that case the panel content is also left alone.
		/// </summary>
		protected override void SetIntroPanelContent () {
			if(ActivityControlsUFO()){
				return;
			}
			base.SetIntroPanelContent();
		}
	}
}
