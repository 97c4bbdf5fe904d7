/*
 * Drives the rule-switch tutorial by reacting to keyframe sequence events with changes to the mock
 * trial view. Sequences do not start when the view is presented; they begin when the info view's
 * done action fires, and finishing them ends the view. Each event either shows an info bubble or
 * runs a named step on the mock trial view. The node is then reported back through the stored
 * callback, which also clears any highlighted response.
 */
using ZENTANOR;
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Util;
using UnityEngine;
using System.Collections.Generic;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchMockTrialTutorialActivityView : MockTrialActivityView
    {
        /// <summary>
        /// Bubble texts by key, built on the first lookup.
        /// </summary>
        private Dictionary<string, string> _messagges;

        private MockTrialActivityViewElements _elements => Elements as MockTrialActivityViewElements;
        private EFMatRuleSwitchMockTrialView _trialView => MockTrialView as EFMatRuleSwitchMockTrialView;

        /// <summary>
        /// Left empty so nothing plays until the info view is dismissed.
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
            // Routing the sequence's events to this object is what makes SequenceEvent run.
            sequence.sequenceEventDelegate = this;
        }

        public override void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node,
            System.Action<TKeyframeSequenceEventNode> eventHandled)
        {
            // Kept so SequenceEventDone can report this node, including from the delayed press
            // callbacks.
            _eventNode = node;
            _eventHandled = eventHandled;

            if (ShowNFOBubble(node.eventName))
            {
                SequenceEventDone();
                return;
            }

            if ("press-left" == node.eventName)
            {
                // The done call is scheduled first and then the press is shown. When the 0.25
                // delay ends, SequenceEventDone resets the presses, so the highlight stays visible
                // only for that delay.
                RunAfterDelay(0.25f, SequenceEventDone);
                _trialView.ShowPressLeft();
            }
            else if ("press-right" == node.eventName)
            {
                RunAfterDelay(0.25f, SequenceEventDone);
                _trialView.ShowPressRight();
            }
            else if ("stims-1" == node.eventName)
            {
                _trialView.ShowStims1();
                SequenceEventDone();
            }
            else if ("stims-2" == node.eventName)
            {
                _trialView.ShowStims2();
                SequenceEventDone();
            }
            else if ("highlight-target" == node.eventName)
            {
                _trialView.HighlightTarget();
                SequenceEventDone();
            }
            else
            {
                SequenceEventDone();
            }
        }

        protected override void SequenceEventDone()
        {
            _trialView.ResetPresses();
            _eventHandled?.Invoke(_eventNode);
        }

        protected override string BubbleMessageWithKey(string key)
        {
            CreateMessages();
            // An unknown key falls back to the key itself as the displayed text.
            if (!_messagges.ContainsKey(key)) return key;
            return _messagges[key];
        }

        private void CreateMessages()
        {
            if (_messagges != null) return;
            _messagges = new Dictionary<string, string>();
            _messagges.Add("help1", "Pay attention to shape");
            _messagges.Add("help2", "Pay attention to color");
            _messagges.Add("no1", "Not a circle");
            _messagges.Add("no2", "Not red");
            _messagges.Add("yes1", "This matches!");
        }
    }
}
