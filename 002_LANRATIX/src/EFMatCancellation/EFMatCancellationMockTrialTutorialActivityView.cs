/*
 * Drives the cancellation tutorial from keyframe sequences instead of a live trial. StartSequences
 * is left empty, so sequences start only when the info view's Done is tapped, and the view reports
 * done once they finish. Each sequence event does one of four things: shows a message bubble,
 * swaps the stimulus layout on the mock trial view, clears the press marks, or marks one response
 * item right or wrong. Every event is acknowledged so its sequence can go on. Bubble text is
 * looked up by key in a table built on first use.
 */
using ZENTANOR;
using System.Collections.Generic;
using System;

namespace EFMatCancellation
{
    public class EFMatCancellationMockTrialTutorialActivityView : EFMat.MockTrialActivityView
    {
        private Dictionary<string, string> _messagges;
        private EFMat.MockTrialActivityViewElements _elements => Elements as EFMat.MockTrialActivityViewElements;
        private EFMatCancellationMockTrialView _trialView => MockTrialView as EFMatCancellationMockTrialView;

        protected override void StartSequences()
        {
        }

        protected override void SetInfoDoneAction()
        {
            // Routes the Done tap to TappedInfoDone; if no info view exists, nothing is wired.
            InfoView?.SetDoneAction(TappedInfoDone);
        }

        private void TappedInfoDone()
        {
            // It is called when InfoView Done button is tapped.
            PlayInfoOutSequence();
            // The info-out sequence is started first, then the tutorial sequences.
            PlaySequences();
        }

        /// <summary>
        /// Left empty so finishing the mock trial does not end the view; only the end of the
        /// sequences does.
        /// </summary>
        protected override void OnMockTrialDone()
        {
        }

        protected override void DoPlaySequencesDone()
        {
            ViewDone();
        }

        public override void WillRunSequence(TKeyframeSequence sequence)
        {
            // Registers this view as the sequence's event delegate before the sequence runs.
            sequence.sequenceEventDelegate = this;
        }

        public override void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
        {
            // The node and callback are stored so SequenceEventDone can hand the node back; every
            // branch below ends with exactly one such call.
            _eventNode = node;
            _eventHandled = eventHandled;

            // A key that ShowNFOBubble accepts is treated as fully handled, and no layout or press
            // check runs for it.
            if (ShowNFOBubble(node.eventName))
            {                
                SequenceEventDone();
                return;
            }
            // Press events have the form name-index, so "correct-3" splits into "correct" and "3".
            string[] substrings = node.eventName.Split('-');

            if ("dogsset" == node.eventName)
            {
                // Each layout event also clears earlier marks so the new set starts unpressed.
                _trialView.ShowTutorialDogs();
                _trialView.ResetPresses();
                SequenceEventDone();
                return;
            }
            if ("dogsset2" == node.eventName)
            {
                _trialView.ShowTutorialDogs2();
                _trialView.ResetPresses();
                SequenceEventDone();
                return;
            }
            if ("catsset" == node.eventName)
            {
                _trialView.ShowTutorialCats();
                _trialView.ResetPresses();
                SequenceEventDone();
                return;
            }
            if ("mixedset" == node.eventName)
            {
                _trialView.ShowTutorialMixed();
                _trialView.ResetPresses();
                SequenceEventDone();
                return;
            }
            if ("reset" == node.eventName)
            {
                _trialView.ResetPresses();
                SequenceEventDone();
                return;
            }
            int responseIndex;
            // For "correct-3", response item 3 gets its container shown with the checkmark on;
            // indices outside 0 to 7 are ignored by the view.
            if ("correct" == substrings[0] && int.TryParse(substrings[1], out responseIndex))
            {
                _trialView.ShowPressResponseButton(responseIndex, true);
                SequenceEventDone();
                return;
            }
            if ("incorrect" == substrings[0] && int.TryParse(substrings[1], out responseIndex))
            {
                _trialView.ShowPressResponseButton(responseIndex, false);
                SequenceEventDone();
                return;
            }

            // Names that are not recognised are still acknowledged so the sequence continues.
            SequenceEventDone();
        }

        protected override void SequenceEventDone()
        {
            _eventHandled?.Invoke(_eventNode);
        }

        protected override string BubbleMessageWithKey(string key)
        {
            CreateMessages();
            // A key with no entry is returned as its own text, so the key itself shows in the
            // bubble.
            if (!_messagges.ContainsKey(key))
            {
                return key;
            }
            return _messagges[key];
        }

        private void CreateMessages()
        {
            // The table is built once and reused on later lookups.
            if (_messagges != null)
            {
                return;
            }
            _messagges = new Dictionary<string, string>();
            _messagges.Add("help1dog",  "Select matching dogs.");
            _messagges.Add("help2dog",  "Select in order, from left to right.");
            _messagges.Add("help3dog",  "Try not to miss any.");
            _messagges.Add("no1",       "This doesn't match");
            _messagges.Add("no2",       "Not the same as my dog");
            _messagges.Add("yes1",      "This matches!");
            _messagges.Add("yes2",      "This matches too!");

            _messagges.Add("focus",         "Select matching dogs");
            _messagges.Add("focus_cats",    "Select matching cats");
            _messagges.Add("next",          "Tap here to continue"); 
            _messagges.Add("reason1",       "It matches, so why isn't it working?");
            _messagges.Add("reason2",       "Oh yeah, I got the order wrong.");
            _messagges.Add("reason3",       "Oops, looks like I missed one.");

            _messagges.Add("why1",       "It matches, so why isn’t it working?");
            _messagges.Add("why2",       "Oh yeah, I got the order wrong.");
            _messagges.Add("why3",       "I need to tap from left to right and can’t go back.");

        }
    }
}
