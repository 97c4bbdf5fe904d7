/*
 * Runs a scripted mock-trial tutorial in which keyframe sequences report named events to this
 * view. Each event is sent to a bubble message, to the trial view's stimulus display, or to a
 * simulated answer selection, and is then acknowledged so the sequence can go on. Playback begins
 * only once the info panel's done action fires, and the view finishes when the sequences complete.
 * Bubble texts come from a table keyed by event name, built on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.Audio;
using RALNOFEN.Localization;
using RALNOFEN.UI.Panels;
using ZENTANOR;
using TaskPattern;
using EFMat;

namespace EFMatPasat
{
    public class EFMatPasatMockTrialTutorialActivityView : MockTrialActivityView
    {
        /// <summary>
        /// Maps a bubble key to its display text; it stays null until BubbleMessageWithKey first
        /// calls CreateMessages.
        /// </summary>
        private Dictionary<string, string> _messagges;

        private MockTrialActivityViewElements _elements => Elements as MockTrialActivityViewElements;
        private EFMatPasatMockTrialView _trialView => MockTrialView as EFMatPasatMockTrialView;

        /// <summary>
        /// Empty override, so nothing plays at startup; playback starts from TappedInfoDone
        /// instead.
        /// </summary>
        protected override void StartSequences()
        {
        }

        protected override void SetInfoDoneAction()
        {
            InfoView?.SetDoneAction(TappedInfoDone);
        }

        private void TappedInfoDone()
        {
            // The info panel animates out before the sequences begin.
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
            sequence.sequenceEventDelegate = this;
        }

        public override void SequenceEvent(
            TKeyframeSequence sequence,
            TKeyframeSequenceEventNode node,
            Action<TKeyframeSequenceEventNode> eventHandled
        )
        {
            // Kept in fields because SequenceEventDone takes no arguments and may run later, for
            // example after SelectResponse finishes.
            _eventNode = node;
            _eventHandled = eventHandled;
            Debug.Log($"======= evt: {node.eventName}\n");

            // Let the bubble message object handle the request first
            if (ShowNFOBubble(node.eventName))
            {
                SequenceEventDone();
                return;
            }

            if ("stims-1" == node.eventName)
            {
                _trialView.ShowStims1();
                SequenceEventDone();
                return;
            }

            // An event named "select-3" splits into "select" and "3", so button 3 is selected;
            // names that match nothing fall through to the final acknowledgement.
            var args = node.eventName.Split('-');
            if (
                "select" == args[0]
                && int.TryParse(args[1], out int buttonNum)
            )
            {
                // Acknowledgement is deferred: SequenceEventDone is passed as the completion, so
                // the sequence waits until the selection finishes.
                _trialView.SelectResponse(buttonNum, SequenceEventDone);
                return;
            }

            // Unrecognised events are acknowledged at once, so the sequence is not left waiting.
            SequenceEventDone();
        }

        protected override void SequenceEventDone()
        {
            _eventHandled?.Invoke(_eventNode);
        }

        /// <summary>
        /// A key with no entry returns the key itself, so the bubble shows the raw key text.
        /// </summary>
        protected override string BubbleMessageWithKey(string key)
        {
            CreateMessages();

            if (!_messagges.ContainsKey(key))
            {
                return key;
            }

            return _messagges[key];
        }

        private void CreateMessages()
        {
            // The table is built once; later calls return here and reuse it.
            if (_messagges != null)
            {
                return;
            }

            _messagges = new Dictionary<string, string>();

            _messagges.Add("no1", "Not more");
            _messagges.Add("yes1", "More!");
            _messagges.Add("add1", "Let's add these up!");
            _messagges.Add("remember1", "Remember the 4");
            _messagges.Add("remember2", "I think this was 4");
            _messagges.Add("sum1", "2 + 4 = ?");
            _messagges.Add("sum2", "4 + 5 = ?");
            _messagges.Add("answer1", "2 + 4 = 6");
            _messagges.Add("answer2", "4 + 5 = 9");
            _messagges.Add("wth", "Watch out!");
        }
    }
}
