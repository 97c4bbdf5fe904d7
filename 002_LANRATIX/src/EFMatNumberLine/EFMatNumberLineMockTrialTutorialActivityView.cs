/*
 * Drives the mock trial tutorial: tapping done on the info view hides it and plays the keyframe
 * sequences, and the view reports done when they finish. Each sequence event shows a bubble named
 * by the event and is acknowledged immediately, so the sequences never wait on the user.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EFMat;
using TaskPattern;
using ZENTANOR;

namespace EFMatNumberLine {
	public class EFMatNumberLineMockTrialTutorialActivityView : MockTrialActivityView {
		private MockTrialActivityViewElements _elements => Elements as MockTrialActivityViewElements;

		private EFMatNumberLineMockTrialView _trialView => MockTrialView as EFMatNumberLineMockTrialView;

		/// <summary>
		/// Filled on the first lookup by CreateMessages.
		/// </summary>
		private Dictionary<string, string> _messagges;


		/// <summary>
		/// Left empty so that nothing plays until the info view's done button is tapped.
		/// </summary>
		protected override void StartSequences() {
		}

		protected override void SetInfoDoneAction() {
			InfoView?.SetDoneAction(TappedInfoDone);
		}

		private void TappedInfoDone() {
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

			ShowNFOBubble(node.eventName);

			SequenceEventDone();
		}

		protected override void SequenceEventDone() {
			_eventHandled?.Invoke(_eventNode);
		}

		protected override string BubbleMessageWithKey(string key) {
			CreateMessages();
			// An unknown key falls back to the key itself, so "maybe" is displayed as "maybe".
			if(!_messagges.ContainsKey(key))
				return key;

			return _messagges[key];
		}

		private void CreateMessages() {
			if(_messagges != null)
				return;

			_messagges = new Dictionary<string, string>();
			_messagges.Add("no1", "Too small");
			_messagges.Add("no2", "Too big");
			_messagges.Add("yes1", "Just right!");
		}
	}
}
