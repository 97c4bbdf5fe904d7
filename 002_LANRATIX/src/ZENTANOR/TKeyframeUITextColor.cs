/*
 * Keyframe variant that tweens or sets the color of a TextMeshPro text on the target toward the
 * stored color.
 */
using UnityEngine;
using DG.Tweening;
using System;
using TMPro;

namespace ZENTANOR
{
	public class TKeyframeUITextColor : TKeyframe
	{
		public Color color;

		protected override void StartTween(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			var textField = target.gameObject.GetComponent<TMP_Text>();

			// Null params leave the duration at 0, so the color is set at once.
			var duration = 0.0f;
			if (transitionParams != null) { duration = transitionParams.duration; }
			if (duration > 0 )
			{
				var ease = DGEase(transitionParams.ease);
				TrackTweenCount(1);

				DOTween.To(()=> textField.color, x=> textField.color = x, color, transitionParams.duration)
					.SetEase(ease)
					.OnComplete(() => { this.AllTweensDone(done); });
			}
			else
			{
				textField.color = color;
				ApplyDone(done);
			}

		}
	}
}
