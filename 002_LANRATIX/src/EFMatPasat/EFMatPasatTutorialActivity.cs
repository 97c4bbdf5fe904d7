/*
 * Tutorial activity that supplies an EFMatPasatTutorialView as its tutorial view and plays the
 * tutorial by calling the view's Play.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using TKeyframeSequence = ZENTANOR.TKeyframeSequence;
using TKeyframeSequenceEventNode = ZENTANOR.TKeyframeSequenceEventNode;
using UnityEngine;
using RALNOFEN.IO;
using RALNOFEN.Localization;
using RALNOFEN.Audio;

namespace EFMatPasat
{
    public class EFMatPasatTutorialActivity : EFMat.EFMatTutorialActivity
    {
        protected override void PlayTutorial()
        {
            Debug.Log("[EFMatPasatTutorialActivity] PlayTutorial\n");

            _tutorialView.Play();
        }

        protected override EFMat.EFMatTutorialView CreateTutorialView()
        {
            // Supplies the subtype whose sequence events are acknowledged at once.
            return new EFMatPasatTutorialView();
        }
    }
}
