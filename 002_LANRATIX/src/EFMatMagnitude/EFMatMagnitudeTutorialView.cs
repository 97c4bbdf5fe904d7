/*
 * Tutorial view that shows its container and handles keyframe sequence events itself.
 * WillRunSequence must run before events arrive here. Each event is logged; press events finish
 * after 0.5 seconds, and every other event finishes at once.
 */
using System;
using UnityEngine;
using ZENTANOR;

using EFMat;

namespace EFMatMagnitude
{
	public class EFMatMagnitudeTutorialView : EFMatTutorialActivityView, ITKeyframeSequenceEventDelegate
	{
		EFMatMagnitudeTutorialViewElements _elements => Elements as EFMatMagnitudeTutorialViewElements;

		protected override bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);

			return false;
		}

        public override void WillRunSequence (TKeyframeSequence sequence)
        {
            sequence.sequenceEventDelegate = this;
        }

		ZENTANOR.TKeyframeSequenceEventNode _eventNode; 
		Action<ZENTANOR.TKeyframeSequenceEventNode> _eventHandled;
		
		public override void SequenceEvent (TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
		{
			_eventNode = node;
			// An event that arrives before the previous one finishes overwrites the stored node
			// and callback.
			_eventHandled = eventHandled;

			Debug.Log("[EFMatMagnitudeTutorialView] SequenceEvent - "+node.eventName+"\n");
			if("press-right" == node.eventName)
			{
				RunAfterDelay(0.5f, SequenceEventDone); 
			}
			else if ("press-left" == node.eventName) {
				RunAfterDelay(0.5f, SequenceEventDone); 
			}
			else if ("numberset-1" == node.eventName) {
				SequenceEventDone(); 
			}
			else if("numberset-2" == node.eventName) {
				SequenceEventDone(); 
			}
			else {
				SequenceEventDone();
			}
		}


		protected override void SequenceEventDone()
		{
			// Passes the stored node back through the sequence's callback.
			_eventHandled?.Invoke(_eventNode);
		}
	}
}
