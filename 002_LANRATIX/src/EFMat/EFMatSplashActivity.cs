/*
 * Activity that lazily builds one splash view, plays it with auto-continue turned off, and
 * finishes on a view event.
 */
using UnityEngine;

namespace EFMat{
	public class EFMatSplashActivity : EFMatTroActivity {
		protected override void PlayActivity () {
			_view.Play ();
		}
		protected override void CreateView () {
			if (View == null) {
				View = new EFMatSplashActivityView ();
			}
		}

        protected override void SetViewConfig () {
			View.SetConfig(new EFMatTroActivityViewConfig {
				autoContinueAfterDelay = false,
				autoContinueDelayDuration = 5f
			});
		}

		/// <summary>
		/// Any event from the view is taken as completion of the activity.
		/// </summary>
		protected override void OnViewEvent (TaskPattern.ITaskView sender) {
			Debug.Log($"this one??");
			PlayActivityDone ();
		}
	}
}
