/*
 * Keyframe variant that tweens or sets only the target's local scale, leaving position and
 * rotation alone, so only one tween is tracked.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace ZENTANOR
{
	public class TKeyframeScale : TKeyframe
	{
		protected override void StartTween(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			var duration = UseDuration(transitionParams);
			if (duration > 0)
			{
				var ease = DGEase(transitionParams.ease);
				TrackTweenCount(1);
				target.transform
						.DOScale(transform.localScale, transitionParams.duration)
						.SetEase(ease)
						.OnComplete(() => { this.AllTweensDone(done); });
			}
			else
			{
				// A zero or missing duration sets the scale at once.
				target.localScale = transform.localScale;
				ApplyDone(done);
			}
		}
	}
}
