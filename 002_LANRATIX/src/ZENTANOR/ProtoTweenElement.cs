/*
 * Tween element built on DOTween. Subclasses override StartTween and call TrackTweenCount with how
 * many tweens they started. AllTweensDone decrements that count as each tween completes and calls
 * ApplyDone only when the count reaches zero.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace ZENTANOR
{
	// An element that tweens its target; done once every tween it started is complete
	public class ProtoTweenElement : ProtoElement
	{
		public Transform target;

		private int _tweenCount;

		protected override void DoApply(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			StartTween(transitionParams, done);
		}

		protected virtual void StartTween(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			// The base version starts no tweens and finishes at once.
			ApplyDone(done);
		}

		protected Ease DGEase(TransitionEasing.Ease ease)
		{
			Ease result;
			// Maps by member name; an easing name that DOTween's Ease lacks falls back to Linear.
			if (Enum.TryParse(ease.ToString(), out result)) { return result; }
			return Ease.Linear;
		}

		protected void TrackTweenCount(int count)
		{
			_tweenCount = count;
		}

		protected void AllTweensDone(Action<ProtoElement> done = null)
		{
			_tweenCount--;
			// For example, a count of 3 needs three calls, and the third brings it to 0 and
			// applies done. Without TrackTweenCount, the count goes from 0 to -1, is reset to 0,
			// and the first call finishes.
			if (_tweenCount > 0) { return; }
			_tweenCount = 0;
			ApplyDone(done);
		}
	}
}
