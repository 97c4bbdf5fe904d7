/*
 * Points at one keyframe, either directly or by name inside a group, and plays it. A direct
 * keyframe reference wins over group and name.
 */
using UnityEngine;
using System;

namespace ZENTANOR
{
	public class TKeyframeRef : ProtoElement
	{
		[Expandable]
		public TKeyframeGroup group;

		[SerializeReference]
		public TKeyframe keyframe;

		public string keyframeName;

		public void Play(ITransitionParams transitionParams, Action<ProtoElement> done)
		{
			// An ITransitionParams component on this object overrides the caller's params. The
			// group is still passed along, so the keyframe can fall back further.
			var refParams = UseRefTransitionParams(transitionParams);
			if (keyframe != null)
			{
				keyframe.Play(refParams, group, done);
				return;
			}

			if (group != null && keyframeName != null)
			{
				group.PlayKeyframeNamed(refParams, keyframeName, done);
				return;
			}

			// can not play this, error.
			UnityEngine.Debug.LogError($"[{nameof(TKeyframeRef)}] {nameof(Play)} - can not play: missing {nameof(keyframe)}, or ground and name\n", this);
		}

		private ITransitionParams UseRefTransitionParams(ITransitionParams transitionParams)
		{
			var ref_params = GetComponent<ITransitionParams>();
			if (ref_params == null)
			{
				return transitionParams;
			}
			return ref_params;
		}


	}
}
