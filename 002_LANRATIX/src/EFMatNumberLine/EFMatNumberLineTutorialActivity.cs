/*
 * Number-line tutorial activity that creates the number-line tutorial view and plays it directly
 * when the tutorial starts.
 */
using UnityEngine;
using ZENTANOR;
using EFMat;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineTutorialActivity : EFMatTutorialActivity {

		protected override void PlayTutorial() {
			Debug.Log("[EFMatNumberLineTutorialActivity] PlayTutorial\n");
			_tutorialView.Play();
		}

		protected override EFMatTutorialView CreateTutorialView() {
			return new EFMatNumberLineTutorialView();
		}
	}
}
