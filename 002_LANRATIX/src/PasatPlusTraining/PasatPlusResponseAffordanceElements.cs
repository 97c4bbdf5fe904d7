/*
 * Holds the answer buttons, their container and feedback colors, and runs a delayed callback as a
 * coroutine on this component.
 */
using System.Collections;
using System.Collections.Generic;
using EFMGeneralTask;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PasatPlusTraining {

public class PasatPlusResponseAffordanceElements : MonoBehaviour, IGeneralAffordanceElements
{
	public List<Button> buttons;
	public GameObject buttonsContainer;
	public Color colorIncorrect;
	public Color colorCorrect;

	public void DoAfterDelay(float duration, System.Action done)
	{
		StartCoroutine(WaitForDuration(duration, done));
	}

	/// <summary>
	/// Waits in scaled game time; a null callback is skipped.
	/// </summary>
	private IEnumerator WaitForDuration(float duration, System.Action done)
	{
		yield return new WaitForSeconds(duration);
		if (done != null)
		{
			done();
		}
	}
}

}
