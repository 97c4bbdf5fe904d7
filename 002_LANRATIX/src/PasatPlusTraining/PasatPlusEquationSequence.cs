/*
 * Animates the running equation between trials with DOTween. The right-hand number slides left to
 * become the first operand while a new number drops in from above to become the second.
 * PlaySequence starts both tweens with the same 0.7 s duration, and the slide briefly dips the
 * plus sign out of the sliding number's path. Each completion callback copies the moving element's
 * text into the fixed left or right slot and then hides the mover. The sequence callback is fired
 * only from the drop completion. The meteorite helpers either park the meteorite four units above
 * the left number or tween it down onto it.
 */
using System;
using RALNOFEN.Utility;
using DG.Tweening;
using UnityEngine;
using Ease = DG.Tweening.Ease;

namespace PasatPlusTraining {
public class PasatPlusEquationSequence : MonoBehaviour
{
	public NumberStimElement numberLeft;
	public NumberStimElement operatorPlus;
	public NumberStimElement numberRight;
	public NumberStimElement operatorEquals;
    public NumberStimElement numberAnswer;
	public NumberStimElement numberDrop;
	public NumberStimElement numberSlide;
	public Transform meteorite;

	private Action _sequenceDone;
	private Vector3 _plusHome;
	private Action _dropDone;
	private Action _slideDone;

	public void PlaySequence(int nextNum, Action sequenceDone)
	{
		_sequenceDone = sequenceDone;
		// The plus sign's resting position is read at each call, so its dip and return end where
		// it stood when this sequence began.
		_plusHome = operatorPlus.transform.localPosition;
		numberLeft.label.text = "";

		// Both tweens run in parallel, and neither gets its own callback here; the end of the
		// whole sequence is signalled from DropDone.
		StartSlide(0.7f, null);
		StartDrop(nextNum, 0.7f, null);
	}

	public void MoveMeteoriteOffscreen(bool immediately)
	{
		meteorite.gameObject.SetActive(true);
		meteorite.transform.localPosition = new Vector3(numberLeft.transform.localPosition.x,
					numberLeft.transform.localPosition.y + 4f,
					numberLeft.transform.localPosition.z);
	}

	public void DropMeteorite()
	{
		meteorite.gameObject.SetActive(true);
		meteorite.transform.DOLocalMove(new Vector3(numberLeft.transform.localPosition.x,
					numberLeft.transform.localPosition.y,
					numberLeft.transform.localPosition.z),
				0.33f)
			.SetEase(Ease.OutQuad);
	}

	public void StartDrop(int nextNum, float duration, Action dropDone = null)
	{
		_dropDone = dropDone;
		numberDrop.gameObject.SetActive(true);
		numberDrop.label.text = nextNum.ToString();
		// The new number starts two units above the right slot's height and falls onto it.
		numberDrop.transform.localPosition = new Vector3(numberDrop.transform.localPosition.x,
					numberRight.transform.localPosition.y + 2f,
					numberDrop.transform.localPosition.z);
		numberDrop.transform
			.DOLocalMoveY(numberRight.transform.localPosition.y, 
							duration)
			.SetEase(Ease.InOutQuad)
			.OnComplete(DropDone);
	}

	public void StartSlide(float duration, Action slideDone = null)
	{
		_slideDone = slideDone;
		MovePlusOutOfTheWay(duration / 2);
		numberSlide.gameObject.SetActive(true);
		numberSlide.transform.localPosition = numberRight.transform.localPosition;
		numberSlide.label.text = numberRight.label.text;
        numberRight.label.text = "";
		numberSlide.transform
			.DOLocalMoveX(numberLeft.transform.localPosition.x, 
							duration)
			.SetEase(Ease.InOutQuad)
			.OnComplete(SlideDone);
	}

	/// <summary>
	/// Lowers the plus 0.6 units below home over the given time, then raises it back over the same
	/// time, so with a 0.7 s slide each leg takes 0.35 s and the round trip lasts 0.7 s.
	/// </summary>
	private void MovePlusOutOfTheWay(float duration = 0.5f) {
		operatorPlus.transform.DOLocalMoveY(_plusHome.y - 0.6f, duration).SetEase(Ease.InOutQuad).OnComplete(() => MovePlusBackHome(duration));
	}

	private void MovePlusBackHome(float duration = 0.5f) {
		operatorPlus.transform.DOLocalMoveY(_plusHome.y, duration).SetEase(Ease.InOutQuad);
	}

	/// <summary>
	/// Hands the slid number over to the fixed left slot and hides the moving copy.
	/// </summary>
	private void SlideDone()
    {
		numberLeft.label.text = numberSlide.label.text;
		numberSlide.gameObject.SetActive(false);
		if (_slideDone != null) {
			_slideDone();
		}
    }

	private void DropDone()
    {
		numberRight.label.text = numberDrop.label.text;
		numberDrop.gameObject.SetActive(false);
		operatorPlus.gameObject.SetActive(true);
		if (_dropDone != null) {
			_dropDone();
		}
		if (_sequenceDone != null) {
			_sequenceDone();
		}
    }
}

}
