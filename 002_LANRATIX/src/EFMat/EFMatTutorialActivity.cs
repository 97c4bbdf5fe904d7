/*
 * Runs a tutorial after the UFO task intro. When the intro view raises its event, the intro view
 * is dismissed, and a tutorial view is created on first use, given elements from the activity
 * config and presented. Once presenting finishes, the PlayTutorial hook runs. The tutorial view's
 * next event dismisses it and, when dismissal completes, ends the activity.
 */
using UnityEngine;

using TaskPattern;

namespace EFMat
{
    public class EFMatTutorialActivity : EFMatUFOTaskIntro
    {
        protected EFMatTutorialView _tutorialView;

        /// <summary>
        /// Returns null when Config is not an EFMatTutorialActivityConfig, and
        /// SetTutorialViewElements then cannot read the elements.
        /// </summary>
        protected EFMatTutorialActivityConfig _activityConfig { get { return Config as EFMatTutorialActivityConfig; } }

        protected override void OnViewEvent(ITaskView sender)
        {
            BeginTutorial();
        }

        void BeginTutorial()
        {
            HideIntroPanel();

            if (_tutorialView == null)
            {
                // Created only once, so a second pass through the tutorial reuses the same view.
                _tutorialView = CreateTutorialView();
            }
            SetTutorialViewElements();
            PresentTutorialView();
        }

        void HideIntroPanel()
        {
            View.Dismiss();
        }

        void TutorialDone()
        {
            End();
        }

        protected virtual EFMatTutorialView CreateTutorialView()
        {
            return new EFMatTutorialView();
        }

        protected virtual void SetTutorialViewElements()
        {
            _tutorialView.SetElements(_activityConfig.tutorialViewElements);
        }

        void PresentTutorialView()
        {
            // The handler is set before Present so an event raised while presenting reaches
            // OnTutorialViewEvent.
            _tutorialView.SetEventHandler(OnTutorialViewEvent);
            _tutorialView.Present(PresentTutorialViewDone);
        }

        void PresentTutorialViewDone(ITaskView view)
        {
            PlayTutorial();
        }

        protected virtual void PlayTutorial()
        {

        }

        protected virtual void OnTutorialViewEvent(ITaskView sender)
        {
            PlayTutorialDone();
        }

        protected void PlayTutorialDone()
        {
            Debug.Log("[NewEFMatTutorialActivity] PlayTutorialDone\n");
            _tutorialView.Dismiss(DismissTutorialDone);
        }

        protected void DismissTutorialDone(ITaskView sender)
        {
            TutorialDone();
        }
    }
}
