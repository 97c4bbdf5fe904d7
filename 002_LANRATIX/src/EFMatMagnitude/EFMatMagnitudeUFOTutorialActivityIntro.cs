/*
 * Sets up the UFO tutorial intro for magnitude comparison, using an activity that plays a
 * magnitude tutorial view. The intro creates the activity and configures it with its activity view
 * elements. The activity creates its view once, turns on auto-continue with a delay of 50, and
 * plays the view.
 */
using UnityEngine;
using DG.Tweening;
using ZENTANOR;
using EFMat;
using TaskPattern;
using EFMatComparison;


namespace EFMatMagnitude{
    public class EFMatMagnitudeUFOTutorialActivityIntro : EFMatUFOTutorialActivityIntro {
        protected override EFMatTroActivity CreateActivity(){
            Debug.Log("[EFMatMagnitudeUFOTutorialActivityIntro] CreateActivity\n");
			return new NewEFMatMagnitudeTutorialActivity();
		}

        protected override void ConfigureActivity()
        {
            // Does nothing when no activity was created.
            Activity?.Configure(new NewEFMatTutorialActivityConfig
            {
                activityViewElements = _config.activityViewElements
            });
        }
    }

	public class NewEFMatMagnitudeTutorialActivity : NewEFMatTutorialActivity
    {
        protected override void PlayActivity()
        {
            _view.Play();
        }

        protected override void CreateView()
        {
            if (View is null)
            {
                // The view is created only when none exists, so repeated calls keep a single view.
                View = new EFMatMagnitudeTutorialActivityView();
            }
        }

		
        protected override void SetViewConfig()
        {
            View.SetConfig(new EFMatTroActivityViewConfig
            {
                autoContinueAfterDelay = true,
                autoContinueDelayDuration = 50
            });
        }
    }
}
