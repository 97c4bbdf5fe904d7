/*
 * Activity that lazily builds one tutorial view and plays it, configured to continue on its own
 * after a five second delay.
 */
using System;
using UnityEngine;
using Type = System.Type;


namespace EFMat{
	public class NewEFMatTutorialActivity : EFMatTroActivity {

		protected override void PlayActivity () {
			_view.Play ();
		}
		protected override void CreateView () {
			if (View == null) {
				View = new EFMatTutorialActivityView ();
			}
		}

        protected override void SetViewConfig () {
			View.SetConfig(new EFMatTroActivityViewConfig {
				autoContinueAfterDelay = true,
				autoContinueDelayDuration = 5f
			});
		}

		
	}
}
