/*
 * Keyframe variant that tweens or sets the color of a UI Image on the target. Without an Image it
 * completes at once and changes nothing.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

namespace ZENTANOR
{
	public class TKeyframeUIImageColor : TKeyframe
	{
		public Color color;

		protected override void StartTween(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			var image = target.gameObject.GetComponent<Image>();
			if (image == null)
			{
				ApplyDone(done);
				return;
			}

			var duration = UseDuration(transitionParams);
			if (duration > 0)
			{
				var ease = DGEase(transitionParams.ease);
				TrackTweenCount(1);

				// DOTween.To drives the color through a getter and a setter over the duration, as
				// the single tracked tween.
				DOTween.To(() => image.color, x => image.color = x, color, transitionParams.duration)
					.SetEase(ease)
					.OnComplete(() => { this.AllTweensDone(done); });
			}
			else
			{
				image.color = color;
				ApplyDone(done);
			}
		}
	}
}
