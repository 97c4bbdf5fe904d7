/*
 * Tutorial activity view that registers itself as a sequence's event delegate and answers each
 * event. Press events report completion after 0.5 seconds. Number-set events and any other events
 * complete at once through the stored callback.
 */
using System;
using ZENTANOR;
using UnityEngine;

using EFMatComparison;

namespace EFMatMagnitude {
	public class EFMatMagnitudeTutorialActivityView : EFMat.EFMatTutorialActivityView 
	{
	

		 public override void WillRunSequence (TKeyframeSequence sequence)
		 {
			 sequence.sequenceEventDelegate = this;
		 }

		 ZENTANOR.TKeyframeSequenceEventNode _eventNode; 
		 Action<ZENTANOR.TKeyframeSequenceEventNode> _eventHandled;
		 
		 public  void SequenceEvent (TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
		 {
			 _eventNode = node;
			 // Only the latest node and callback are kept, so an event that arrives before the
			 // previous one completes replaces it.
			 _eventHandled = eventHandled;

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


		 void SequenceEventDone()
		 {
			  _eventHandled?.Invoke(_eventNode);
		 }

	}
}
