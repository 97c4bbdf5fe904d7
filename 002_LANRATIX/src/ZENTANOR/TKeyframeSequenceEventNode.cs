/*
 * A sequence node that plays no keyframes and only signals completion, either immediately or after
 * its delay, so the owning sequence can raise its event.
 */
using System;
using UnityEngine;

namespace ZENTANOR
{
	public class TKeyframeSequenceEventNode : TKeyframeSequenceNode
	{
		public string eventName;

		public override void Play(ITransitionParams transitionParams, Action<TKeyframeSequenceNode> playDone)
		{
			_playDone = playDone;
			
			transitionParams = UseTransitionParams(transitionParams);
			var inPlayMode = Application.isPlaying;
			// When ignored in edit mode it returns without calling back, even though the callback
			// was already stored.
			if (ignoreInEditMode && !inPlayMode) { return; }
			
			if (!inPlayMode) { transitionParams.delay = 0; }
			if (!inPlayMode) { transitionParams.duration = 0; }
			
			if (transitionParams.delay > 0)
			{
				// emit delayed
				StartCoroutine(ApplyAfterDelay(transitionParams));
				return;
			}

			PlayDone();
		}

		protected override void DoApply(ITransitionParams transitionParams, Action<ProtoElement> done = null)
		{
			PlayDone();
		}
	}
}
