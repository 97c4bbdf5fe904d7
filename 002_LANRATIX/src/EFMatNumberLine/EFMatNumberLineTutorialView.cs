/*
 * Tutorial view that shows its container and registers itself as each sequence's event delegate.
 * Every event is acknowledged straight away: the node and callback are stored and the callback is
 * invoked, so the sequences run without pausing.
 */
using System;
using UnityEngine;
using ZENTANOR;
using EFMat;
using TaskPattern;
using FormExercise;

namespace EFMatNumberLine {
	public class EFMatNumberLineTutorialView : EFMatTutorialView, ITKeyframeSequenceEventDelegate {
		private TKeyframeSequenceEventNode _eventNode;
		private Action<TKeyframeSequenceEventNode> _eventHandled;

		private EFMatNumberLineTutorialViewElements _elements => Elements as EFMatNumberLineTutorialViewElements;
	
		protected override bool DoPresent() {
			_elements.container.gameObject.SetActive(true);
			return false;
		}

		public override void WillRunSequence(TKeyframeSequence sequence) {
			sequence.sequenceEventDelegate = this;
		}

		public void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled) {
			_eventNode = node;
			_eventHandled = eventHandled;

			SequenceEventDone();
		}

		private void SequenceEventDone() {
			_eventHandled?.Invoke(_eventNode);
		}
	}
}
