/*
 * Collects keyframes so that one can be played by id. The group passes itself to Play, so a
 * keyframe without params can use the group's ITransitionParams component.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ZENTANOR
{
	public class TKeyframeGroup : ProtoElement
	{
		public List<TKeyframe> keyframes;
		
		public void PlayKeyframeNamed(ITransitionParams transitionParams, string keyframeName, Action<ProtoElement> playDone)
		{
			Log($"params: {transitionParams}", false);
			
			TKeyframe foundKeyframe = null;
			// Linear search in which the first keyframe with a matching id wins. With no match
			// nothing plays and playDone is not called.
			foreach (var frame in keyframes)
			{
				if (frame.id == keyframeName)
				{
					foundKeyframe = frame;
					break;
				}
			}

			PlayKeyframe(transitionParams, foundKeyframe, playDone);
		}

		public void PlayKeyframe(ITransitionParams transitionParams, TKeyframe keyframe, Action<ProtoElement> playDone)
		{
			keyframe?.Play(transitionParams, this, playDone);
		}
		
		#region Editor Functions

		public virtual void EditorUpdateList()
		{
			// Rebuilt from direct children only, keeping the enabled TKeyframe components in
			// hierarchy order.
			keyframes = new List<TKeyframe>();
			foreach (Transform tran in transform)
			{
				var frame = tran.gameObject.GetComponent<TKeyframe>();
				if (frame != null)
				{
					if (frame.isEnabled == true)
					{
						keyframes.Add(frame);
					}
				}
			}
		}
		
		#endregion
	}
}
