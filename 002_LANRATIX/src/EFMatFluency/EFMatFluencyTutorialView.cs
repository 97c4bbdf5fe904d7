/*
 * Fluency tutorial view that shows its container on present and acts as the event delegate for its
 * keyframe sequences. Every sequence event is acknowledged at once through SequenceEventDone, so
 * sequences play straight through without waiting on this view. DoPresent skips the base
 * presentation and returns false.
 */
using System;
using EFMat;
using ZENTANOR;
using UnityEngine;
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyTutorialView : EFMatTutorialView, ITKeyframeSequenceEventDelegate
    {
        private TKeyframeSequenceEventNode _eventNode;
        private Action<TKeyframeSequenceEventNode> _eventHandled;
        
        private EFMatFluencyTutorialViewElements _elements => Elements as EFMatFluencyTutorialViewElements;
        
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false;
        }

        public override void WillRunSequence(TKeyframeSequence sequence)
        {
            sequence.sequenceEventDelegate = this;
        }

        public void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
        {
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
