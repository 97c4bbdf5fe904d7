/*
 * Receives a sequence's event node together with an eventHandled callback to report back through.
 */
using System;

namespace ZENTANOR
{
	public interface ITKeyframeSequenceEventDelegate
	{
		void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled);
	}
}
