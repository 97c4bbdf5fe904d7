/*
 * Drives the flanker mock-trial tutorial by acting as delegate for keyframe sequences. Each named
 * event is mapped to an action on the flanker mock trial view, and the sequence is told the event
 * is handled once that action completes. Starting sequences is left empty here; they play when the
 * user taps done on the info view, which also plays the info view's exit. When the sequences
 * finish, the view reports itself done. Bubble messages come from a key-to-text table that is
 * built on first use.
 */
using System;
using System.Collections.Generic;
using EFMat;
using ZENTANOR;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialTutorialActivityView : MockTrialActivityView
    {
        private MockTrialActivityViewElements _elements => Elements as MockTrialActivityViewElements;
        private EFMatFlankerMockTrialView _trialView => MockTrialView as EFMatFlankerMockTrialView;

        protected override void StartSequences()
        {
            
        }

        protected override void SetInfoDoneAction()
        {
            InfoView?.SetDoneAction(TappedInfoDone);
        }

        private void TappedInfoDone() {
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

        /// <summary>
        /// Registers this view as the sequence's event delegate so that the sequence's events reach
        /// SequenceEvent.
        /// </summary>
        public override void WillRunSequence(TKeyframeSequence sequence)
        {
            sequence.sequenceEventDelegate = this;
        }

        public override void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
        {
            // Stores the node and its continuation so that SequenceEventDone, which may run later
            // after a delay, reports this node as handled.
            _eventNode = node;
            _eventHandled = eventHandled;
            // An event that shows an info bubble completes at once, and the remaining name checks
            // are skipped.
            if (ShowNFOBubble(node.eventName)) {
                SequenceEventDone();
                return;
            }

            if ("press-left" == node.eventName) {
                // Completion is scheduled 0.25 seconds out, so the press stays visible until
                // SequenceEventDone resets it.
                RunAfterDelay(0.25f, SequenceEventDone);
                _trialView.ShowPressLeft();
                return;
            }

            if ("press-right" == node.eventName) {
                RunAfterDelay(0.25f, SequenceEventDone);
                _trialView.ShowPressRight();
                return;
            }

            if ("stims-1" == node.eventName) {
                _trialView.ShowStims1();
                SequenceEventDone();
                return;
            }

            if ("stims-2" == node.eventName) {
                _trialView.ShowStims2();
                SequenceEventDone();
                return;
            }

            if ("highlight-target" == node.eventName) {
                _trialView.HighlightTarget();
                SequenceEventDone();
                return;
            }

            // Unrecognised event names are acknowledged immediately so the sequence keeps running.
            SequenceEventDone();
        }

        protected override void SequenceEventDone() {
            // Clears any press shown by a press event before the sequence continues.
            _trialView.ResetPresses();
            _eventHandled?.Invoke(_eventNode);
        }

        Dictionary<string, string> _messagges;
        /// <summary>
        /// Falls back to the key itself when no text is stored for it.
        /// </summary>
        protected override string BubbleMessageWithKey(string key)
        {
            CreateMessages();

            if (!_messagges.ContainsKey(key)) {
                return key;
            }

            return _messagges[key];
        }

        private void CreateMessages()
        {
            // The table is built once and reused on later lookups.
            if (_messagges != null) {
                return;
            }

            _messagges = new Dictionary<string, string>();
            _messagges.Add("help1", "Pay attention to the center arrow");
            _messagges.Add("no1", "This is pointing in the wrong direction");
            _messagges.Add("yes1", "This matches!");
        }
    }
}
