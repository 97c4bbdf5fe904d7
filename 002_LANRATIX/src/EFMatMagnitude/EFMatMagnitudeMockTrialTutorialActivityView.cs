/*
 * Drives the magnitude tutorial by answering keyframe sequence events against the mock trial view.
 * Sequences start when the info view's done action fires. Every event ends by clearing outlines
 * and invoking the stored callback so the sequence proceeds.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using ZENTANOR;
using System;
using EFMat;

namespace EFMatMagnitude {

	public class EFMatMagnitudeMockTrialTutorialActivityView : MockTrialActivityView {

		MockTrialActivityViewElements _elements { get {return Elements as MockTrialActivityViewElements;}}
		EFMatMagnitudeMockTrialView _trialView { get {return MockTrialView as EFMatMagnitudeMockTrialView;}}
		
		/// <summary>
		/// Built on first lookup by CreateMessages; null until then.
		/// </summary>
		Dictionary<string,string> _messagges;
		

		/// <summary>
		/// Left empty so nothing plays on start; playback begins from TappedInfoDone.
		/// </summary>
		protected override void StartSequences() {
		}

		protected override void SetInfoDoneAction() {
			InfoView?.SetDoneAction(TappedInfoDone);
		}

		void TappedInfoDone() {
			PlayInfoOutSequence();
			PlaySequences();
		}

		protected override void OnMockTrialDone() {
		}

		protected override void DoPlaySequencesDone() {
			ViewDone();
		}

		public override void WillRunSequence(TKeyframeSequence sequence) {
			sequence.sequenceEventDelegate = this;
		}

		public override void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled) {

			_eventNode = node;
			_eventHandled = eventHandled;

			Debug.Log("[EFMatMagnitudeTutorialView] SequenceEvent - " + node.eventName + "\n");
			// Events that show an info bubble are completed at once and skip the checks below.
			if (ShowNFOBubble(node.eventName)) {
				SequenceEventDone();
				return;
			}
			if ("press-right" == node.eventName) {
				// Press events highlight a stimulus and finish after half a second, so the outline
				// stays visible for that time before SequenceEventDone clears it.
				RunAfterDelay(0.5f, SequenceEventDone);
				_trialView.ShowPressRight();
				return;
			} else if ("press-left" == node.eventName) {
				RunAfterDelay(0.5f, SequenceEventDone);
				_trialView.ShowPressLeft();
				return;
			} else if ("numberset-1" == node.eventName) {
				// Number set events swap the displayed pair and fall through to finish at once.
				_trialView.ShowNumberSet1();
			} else if ("numberset-2" == node.eventName) {
				_trialView.ShowNumberSet2();
			}
			SequenceEventDone();
		}

		protected override void SequenceEventDone() {
			// Outlines are cleared before the callback, so no event leaves a stimulus highlighted.
			_trialView.ResetPresses();
			_eventHandled?.Invoke(_eventNode);
		}

		protected override string BubbleMessageWithKey(string key) {
			CreateMessages();
			if (!_messagges.ContainsKey(key)) {
				// Keys without a message are returned unchanged as the bubble text.
				return key;
			}
			return _messagges[key];
		}

		void CreateMessages() {
			if (_messagges != null) {
				return;
			}
			_messagges = new Dictionary<string, string>();
			_messagges.Add("no1", "Not more");
			_messagges.Add("yes1", "More!");
		}
	}
}
