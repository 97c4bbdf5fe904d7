/*
 * A sequence step that starts all its keyframe references at once and calls its own callback after
 * every reference has finished. Subclasses reuse the stored callback through PlayDone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZENTANOR
{
	public class TKeyframeSequenceNode : ProtoElement
	{
		[Expandable]
		public List<TKeyframeRef> keyframeRefs;


		#region Play
		protected Action<TKeyframeSequenceNode> _playDone;
		/// <summary>
		/// Counts finished references rather than indexing them, and is reset on each Play.
		/// </summary>
		private int _keyframeRefIdx = 0;
		
		public virtual void Play(ITransitionParams transitionParams, Action<TKeyframeSequenceNode> playDone)
		{
			_playDone = playDone;

			_keyframeRefIdx = 0;
			foreach (var keyframeRef in keyframeRefs)
			{
				keyframeRef.Play(UseParams(transitionParams), KeyframeDone);
			}
		}
		private void KeyframeDone(ProtoElement keyframe)
		{
			// With three refs, the third completion brings the count to 3 and ends the node.
			_keyframeRefIdx += 1;
			
			if (_keyframeRefIdx >= keyframeRefs.Count)
			{
				PlayDone();
			}
		}

		protected void PlayDone()
		{
			_playDone?.Invoke(this);
		}

		private ITransitionParams UseParams(ITransitionParams transitionParams)
		{
			if (UnityEngine.Application.isPlaying == false)
			{
				return null;
			}
			
			// Caller params win over this object's ITransitionParams component. Outside play mode
			// null is passed, which gives immediate poses.
			if (transitionParams != null) { return transitionParams; }

			return gameObject.GetComponent<ITransitionParams>();
		}
		#endregion
		
		#region Editor Functions

		public virtual void EditorUpdateList()
		{
			keyframeRefs = new List<TKeyframeRef>();
			foreach (Transform tran in transform)
			{
				var frameRef = tran.gameObject.GetComponent<TKeyframeRef>();
				if (frameRef != null)
				{
					if (frameRef.isEnabled == true)
					{
						keyframeRefs.Add(frameRef);
					}
				}
			}
		}

		public void OnDrawGizmosSelected()
		{
			if (Application.isPlaying) { return; }

			// Selecting the node in the editor applies its poses immediately as a preview.
			Play(null, null);
		}

		#endregion
	
	}
}
