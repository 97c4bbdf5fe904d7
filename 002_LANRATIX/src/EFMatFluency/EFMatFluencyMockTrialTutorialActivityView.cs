/*
 * Drives the fluency mock-trial tutorial from keyframe sequence events. Sequences start only after
 * the info view is dismissed, when TappedInfoDone plays the info out-sequence and then the
 * sequences. Each event either shows a bubble, triggers feedback on a mock response button, or is
 * acknowledged at once. Acknowledging means calling SequenceEventDone, which invokes the stored
 * handler so the sequence can go on. When the sequences finish, the view reports done.
 */
using System.Collections.Generic;
using EFMat;
using ZENTANOR;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency 
{
    public class EFMatFluencyMockTrialTutorialActivityView : MockTrialActivityView
    {
        private Dictionary<string, string> _messagges;
        private MockTrialActivityViewElements _elements => Elements as MockTrialActivityViewElements;
        private EFMatFluencyMockTrialView _trialView => MockTrialView as EFMatFluencyMockTrialView;
        
        protected override void StartSequences()
        {
            // dont play out - need to wait for info to be dismissed
        }

        protected override void SetInfoDoneAction()
        {
            InfoView?.SetDoneAction(TappedInfoDone);
        }

        /// <summary>
        /// Bound as the info view's done action by SetInfoDoneAction; this is the only place in
        /// this view where sequences are started.
        /// </summary>
        private void TappedInfoDone()
        {
            PlayInfoOutSequence();
            PlaySequences();
        }

        protected override void OnMockTrialDone()
        {
        }

        protected override void DoPlaySequencesDone()
        {
            ViewDone();
        }
        public override void WillRunSequence(TKeyframeSequence sequence)
        {
            // Routes this sequence's events to SequenceEvent below.
            sequence.sequenceEventDelegate = this;
        }
        
        public override void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, System.Action<TKeyframeSequenceEventNode> eventHandled)
        {
            _eventNode = node;
            _eventHandled = eventHandled;

            Debug.Log("======= evt: "+node.eventName+"\n");

            // Events handled as bubbles are acknowledged straight away.
            if (ShowNFOBubble(node.eventName))
            {
                SequenceEventDone();
                return;
            }
            
            // Names are split on '-'. For example, "select-3" gives the tokens "select" and "3",
            // so button 3 shows feedback and the sequence waits until that feedback finishes.
            string [] eventTokens = node.eventName.Split('-');
            if ("select" == eventTokens[0])
            {
                if (int.TryParse(eventTokens[1], out var tappedIndex))
                {
                    // show feedback, when finished-> SequenceEventDone
                    _trialView.SelectResponse(tappedIndex, SequenceEventDone);
                    return;
                }
            }
            // Any other event, or a select whose index is not an integer, lets the sequence
            // continue immediately.
            SequenceEventDone();
        }
        protected override void SequenceEventDone()
        {
            _eventHandled?.Invoke(_eventNode);
        }
        
        protected override string BubbleMessageWithKey(string key)
        {
            CreateMessages();
            // Unknown keys fall back to the key itself, so a missing entry shows its raw key in
            // the bubble.
            if (_messagges.ContainsKey(key)==false)
            {
                return key;
            }
            return _messagges[key];
        }

        private void CreateMessages()
        {
            // The table is built once, on the first lookup, and kept for the life of this view.
            if (_messagges != null)
            {
                return;
            }
            
            _messagges = new Dictionary<string, string>();
            _messagges.Add("no1","Not more");
            _messagges.Add("yes1", "More!");
            _messagges.Add("add1", "Let's add these up!");
            _messagges.Add("remember1", "Remember the 4");
            _messagges.Add("remember2","I think this was 4");
            _messagges.Add("sum1","2 + 6 = ?");
            _messagges.Add("oops1", "Oops, that's not right.");
            _messagges.Add("fix", "Tap here to erase a digit.");
            _messagges.Add("submit", "Tap here to continue.");
            _messagges.Add("sum2", "4 + 5 = ?");
            _messagges.Add("answer1", "2 + 6 = 8");
            _messagges.Add("answer2", "4 + 5 = 9");
            _messagges.Add("wth", "Watch out!");
        }
    }
}
