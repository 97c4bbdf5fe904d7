/*
 * Flanker tutorial activity that supplies the flanker tutorial view and plays it, logging a debug
 * message when the tutorial starts.
 */
using EFMat;
using ZENTANOR;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerTutorialActivity : EFMatTutorialActivity {
        protected override void PlayTutorial() {
            Debug.Log("[EFMatFlankerTutorialActivity] PlayTutorial\n");
            _tutorialView.Play();
        }

        protected override EFMatTutorialView CreateTutorialView()
        {
            return new EFMatFlankerTutorialView();
        }
    }
}
