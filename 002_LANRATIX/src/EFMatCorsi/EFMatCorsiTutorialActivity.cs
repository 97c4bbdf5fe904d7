/*
 * Plays the tutorial by logging and calling Play on its view, which it creates as an
 * EFMatCorsiTutorialView.
 */
using TaskPattern;
using UnityEngine;
using EFMat;

namespace EFMatCorsi {
public class EFMatCorsiTutorialActivity : EFMatTutorialActivity {
	protected override void PlayTutorial() {
		Debug.Log("[EFMatCorsiTutorialActivity] PlayTutorial\n");
		_tutorialView.Play();	
	}
	
	protected override EFMatTutorialView CreateTutorialView() {
		return new EFMatCorsiTutorialView();
	}
}

}
