/*
 * Tutorial activity for fluency that builds an EFMatFluencyTutorialView and plays it, logging each
 * play.
 */
using EFMat;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTutorialActivity : EFMatTutorialActivity
    {
        protected override void PlayTutorial()
        {
            Debug.Log("[EFMatFluencyTutorialActivity] PlayTutorial\n");
            _tutorialView.Play();
        }

        protected override EFMatTutorialView CreateTutorialView()
        {
            return new EFMatFluencyTutorialView();
        }
    }
}
