/*
 * A sequence node that plays another TKeyframeSequence and finishes when that sequence does, or at
 * once when none is set. Transition params are not used.
 */
using System;

namespace ZENTANOR
{
	public class TKeyframeSequenceNodeRef : TKeyframeSequenceNode
	{
		public TKeyframeSequence sequence;

		public override void Play(ITransitionParams transitionParams, Action<TKeyframeSequenceNode> playDone)
		{
			_playDone = playDone;
			if (sequence == null)
			{
				PlayDone();
				return;
			}
			
			sequence.Play(SequenceDone);
		}

		private void SequenceDone(TKeyframeSequence sequence)
		{
			PlayDone();
		}
	}
}
