/*
 * Tutorial view that shows its container on present and makes itself the event delegate of every
 * keyframe sequence it runs. Each sequence event is acknowledged as soon as it arrives, so no
 * scripted event holds up the sequence.
 */
using UnityEngine;
using System;
using RALNOFEN.Audio;
using RALNOFEN.Localization;
using EFMat;
using ZENTANOR;
using TaskPattern;

namespace EFMatPasat
{
    public class EFMatPasatTutorialView : EFMatTutorialView,
        ITKeyframeSequenceEventDelegate
    {
   		private TKeyframeSequenceEventNode _eventNode;
		private Action<TKeyframeSequenceEventNode> _eventHandled;

        private EFMatPasatTutorialViewElements _elements => Elements as EFMatPasatTutorialViewElements;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);

            return false;
        }

        public override void WillRunSequence(TKeyframeSequence sequence)
        {
			sequence.sequenceEventDelegate = this;
		}

        public void SequenceEvent(
			TKeyframeSequence sequence,
			TKeyframeSequenceEventNode node,
			Action<TKeyframeSequenceEventNode> eventHandled
        )
		{
            // Kept in fields so that SequenceEventDone can invoke the callback with this node.
            _eventNode = node;
			_eventHandled = eventHandled;

            SequenceEventDone();
		}

        private void SequenceEventDone()
        {
            _eventHandled?.Invoke(_eventNode);
        }
    }
}
