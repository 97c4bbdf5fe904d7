/*
 * Tutorial activity that logs the call and then plays its tutorial view when the tutorial starts.
 */
using UnityEngine;
using DG.Tweening;

using ZENTANOR;
using EFMat;
using TaskPattern;
using EFMatComparison;


namespace EFMatMagnitude{
	public class EFMatMagnitudeTutorialActivity : EFMatTutorialActivity
	{
		protected override void PlayTutorial()
		{
			Debug.Log("[EFMatMagnitudeTutorialActivity] PlayTutorial\n");
			_tutorialView.Play();
		}
	}
}
