/*
 * Drives the Corsi tutorial by turning keyframe sequence events into calls on the mock trial view.
 * Sequences start only after the user taps the info view's done action. Each event either shows a
 * message bubble, builds the stimuli, animates one stimulus, or toggles distractors and labels.
 * Completion is reported back through the callback stored with the event. Bubble text comes from a
 * key table built on first use.
 */
using System.Collections.Generic;
using EFMat;
using ZENTANOR;
using LightJson;
using UnityEngine;

namespace EFMatCorsi
{
	public class EFMatCorsiMockTrialTutorialActivityView : MockTrialActivityView
	{
		/// <summary>
		/// Bubble key to text table; stays null until the first BubbleMessageWithKey call builds
		/// it.
		/// </summary>
		Dictionary<string, string> _messagges;
		
		private MockTrialActivityViewElements _elements
		{
			get { return Elements as MockTrialActivityViewElements; }
		}

		private EFMatCorsiMockTrialTutorialActivityViewConfig _config
		{
			get { return Config as EFMatCorsiMockTrialTutorialActivityViewConfig; }
		}

		/// Custom view access
		private EFMatCorsiMockTrialView _trialView {
			get { return MockTrialView as EFMatCorsiMockTrialView; }
		}

		/// <summary>
		/// Left empty so nothing plays on start; TappedInfoDone plays the sequences instead.
		/// </summary>
		protected override void StartSequences()
		{
		}

		protected override void SetInfoDoneAction() {
			InfoView?.SetDoneAction (TappedInfoDone);
		}
		
		void TappedInfoDone() {
			PlayInfoOutSequence ();
			PlaySequences ();
		}

		/// <summary>
		/// A null sequence and every sequence in complex mode may run. In simple mode only the
		/// sequence with id "simple" gets false.
		/// </summary>
		public override bool CanRunNext(TKeyframeSequence sequence)
		{
			if(sequence == null) {
				return true;
			}
			
			if (_config.isComplex) {
				return true;
			}
			
			if (sequence.id == "simple") {
				return false;
			}
			
			return true;
		}
		protected override void OnMockTrialDone() {
		}

		protected override void DoPlaySequencesDone() {
			ViewDone ();
		}

		public override void WillRunSequence(TKeyframeSequence sequence)
		{
			sequence.sequenceEventDelegate = this;
		}

		/// <summary>
		/// Stores the node and its callback so SequenceEventDone can report completion later.
		/// Bubbles are checked first, then the exact "stims-1" event, then dash-split commands. For
		/// example, "select-3-2" splits into ["select","3","2"] and calls SelectStim(3, 2, …),
		/// which writes "2" on response 3.
		/// </summary>
		public override void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, System.Action<TKeyframeSequenceEventNode> eventHandled)
		{
			_eventNode = node;
			_eventHandled = eventHandled;
			
			UnityEngine.Debug.Log("======= evt: " + node.eventName + "\n");
			
			if (ShowNFOBubble(node.eventName)) {
				UnityEngine.Debug.Log("showed some bubble\n");
				SequenceEventDone();
				return;
			}
			
			var tokens = node.eventName.Split ('-');
			if ("stims-1" == node.eventName) {
				_trialView.ShowStims1();
				SequenceEventDone ();
				return;
			}
			
			/// parse events for indexes
			var i = 0;
			var l = 0;
			// Animated commands pass SequenceEventDone as their finish callback and return, so the
			// event completes only when the animation ends.
			if ("show" == tokens[0] && int.TryParse(tokens[1], out i)) {
				_trialView.ShowStim(i, SequenceEventDone);
				return;
			}
			if ("hide" == tokens[0] && int.TryParse(tokens[1], out i)) {
				_trialView.HideStim(i, SequenceEventDone);
				return;
			}
			if ("select" == tokens[0] && int.TryParse(tokens[1], out i) && int.TryParse(tokens[2], out l)) {
				_trialView.SelectStim(i, l, SequenceEventDone);
				return;
			}

			// Distractor and reset commands are immediate and fall through to the completion call
			// below; unrecognised events complete the same way.
			if ("distractor1" == tokens[0]) {
				_trialView.ShowDistractor1(true);
			}
			if ("distractor2" == tokens[0]) {
				_trialView.ShowDistractor2(true);
			}
			if ("distractor_off" == tokens[0]) {
				_trialView.ShowDistractor2(false);
			}
			if ("reset" == tokens[0]) {
				_trialView.ResetStims ();
			}

			SequenceEventDone();
		}

		/// <summary>
		/// Hands the stored node back to the sequence's callback; does nothing if no event has
		/// arrived yet.
		/// </summary>
		protected override void SequenceEventDone() {
			_eventHandled?.Invoke(_eventNode);
		}

		/// <summary>
		/// Unknown keys are returned as their own text, so a key such as "foo" shows as "foo".
		/// </summary>
		protected override string BubbleMessageWithKey (string key) {
			CreateMessages ();
			
			if (!_messagges.ContainsKey (key)) {
				return key;
			}
			
			return _messagges [key];
		}
		
		/// <summary>
		/// Builds the table only once; the early return also keeps Dictionary.Add from throwing on
		/// keys already present.
		/// </summary>
		private void CreateMessages () {
			if (_messagges != null) {
				return;
			}
			
			_messagges = new Dictionary<string, string> ();

			_messagges.Add ("no1", "This was not first");
			_messagges.Add ("yes1", "This was first!");
			_messagges.Add ("yes2", "This was second!");
			_messagges.Add ("yes3", "This was third!");

			_messagges.Add ("focus1", "Where does the astronaut live?");
			_messagges.Add ("ans1", "The astronaut lives here.");
			
			_messagges.Add ("focus2", "Where does the alien live?");
			_messagges.Add ("ans2", "The alien lives here.");

			_messagges.Add ("help1", "I'm picking up a distress signal.");
			_messagges.Add ("help2", "I should investigate.");
			_messagges.Add ("help3", "There's the signal again.");
			
			_messagges.Add ("back", "I need to get back to what I was doing.");

			_messagges.Add ("remember1", "I need to remember where these aliens are.");
			_messagges.Add ("remember2", "in which these aliens appear.");
			
			_messagges.Add ("remember3", "I need to repeat the order of aliens.");
			_messagges.Add ("remember4", "in the order they appeared.");
			
			_messagges.Add ("intro1", "Oh no, looks like they're lost.");
			_messagges.Add ("intro2", "I should help them get home.");
		}
		

	}
}
