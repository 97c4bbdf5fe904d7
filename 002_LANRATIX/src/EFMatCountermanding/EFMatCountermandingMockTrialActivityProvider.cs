/*
 * Runs a scripted tutorial mock trial for the countermanding task. The provider creates the
 * activity once, and the activity creates its view once, bound to the mock trial view and set to
 * auto-continue without waiting for a tap. The view starts its keyframe sequences only after the
 * info panel is dismissed. It maps each sequence event name to a call on
 * EFMatCountermandingMockTrialView, and every event ends in SequenceEventDone, which resets
 * presses and hands the stored node back to the sequence runner.
 */
using System.Collections.Generic;
using EFMat;
using ZENTANOR;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
    public class EFMatCountermandingMockTrialActivityProvider : MockTrialActivityProvider
    {
        /// <summary>
        /// Creates the activity only while none exists, so repeated calls keep the first instance.
        /// </summary>
        protected override void CreateActivity()
        {
            if (Activity == null)
            {
                Activity = new EFMatCountermandingMockTrialTutorialActivity();
            }
        }
    }

    public class EFMatCountermandingMockTrialTutorialActivity : MockTrialActivity
    {
        protected override void CreateView()
        {
            if (View == null)
            {
                // The return value of SetMockTrialView is what gets stored as View; this runs only
                // while View is null.
                View = new EFMatCountermandingMockTrialTutorialActivityView().SetMockTrialView(MockTrialView());
            }
        }

        protected override void SetViewConfig()
        {
            // Sequences advance on their own and never wait for a user tap, while the info panel
            // reuses the activity's own info configuration.
            View.SetConfig(new MockTrialActivityViewConfig()
            {
                autoContinueAfterSequences = true,
                waitForUserToContinue = false,
                infoViewConfig = _config.infoViewConfig
            });
        }
    }

    public class EFMatCountermandingMockTrialTutorialActivityView : MockTrialActivityView
    {
        private MockTrialActivityViewElements _elements
        {
            get
            {
                return Elements as MockTrialActivityViewElements;
            }
        }

        private EFMatCountermandingMockTrialView _trialView
        {
            get
            {
                return MockTrialView as EFMatCountermandingMockTrialView;
            }
        }

        /// <summary>
        /// Left empty so sequences do not start when the view presents; TappedInfoDone starts them
        /// once the info panel's done action fires.
        /// </summary>
        protected override void StartSequences() { }

        protected override void SetInfoDoneAction()
        {
            InfoView?.SetDoneAction(TappedInfoDone);
        }

        /// <summary>
        /// The info panel plays out before the sequences start, so the tutorial begins only after
        /// the user dismisses the info.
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
            sequence.sequenceEventDelegate = this;
        }

        public override void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, System.Action<TKeyframeSequenceEventNode> eventHandled)
        {
            // Node and callback are stored because SequenceEventDone, which may run later from a
            // delay, needs them to resume the sequence.
            _eventNode = node;
            _eventHandled = eventHandled;

            // Bubble events finish at once, with no tap required.
            if (ShowNFOBubble(node.eventName))
            {
                SequenceEventDone(); //done, doesn't require tap
                return;
            }
            if ("press-left" == node.eventName)
            {
                // Completion is scheduled before ShowPressLeft runs, so the press display stays up
                // for about a quarter second before the sequence resumes.
                RunAfterDelay(0.25f, SequenceEventDone);
                _trialView.ShowPressLeft();
                return;
            }
            if ("press-right" == node.eventName)
            {
                RunAfterDelay(0.25f, SequenceEventDone);
                _trialView.ShowPressRight();
                return;
            }
            if ("stims-congruent" == node.eventName)
            {
                _trialView.ShowCongruentTutorial();
                SequenceEventDone();
                return;
            }
            if ("stims-incongruent" == node.eventName)
            {
                _trialView.ShowIncongruentTutorial();
                SequenceEventDone();
                return;
            }
            if ("stims-mixed" == node.eventName)
            {
                _trialView.ShowMixedtutorial();
                SequenceEventDone();
                return;
            }
            if ("stims-1" == node.eventName)
            {
                _trialView.ShowStims1();
                SequenceEventDone();
                return;
            }
            if ("stims-2" == node.eventName)
            {
                _trialView.ShowStims2();
                SequenceEventDone();
                return;
            }
            if ("highlight-target" == node.eventName)
            {
                _trialView.HighlightTarget();
                SequenceEventDone();
                return;
            }

            // Unrecognised event names still complete, so an unknown name does not stall the
            // sequence.
            SequenceEventDone();
        }

        protected override void SequenceEventDone()
        {
            _trialView.ResetPresses();
            _eventHandled?.Invoke(_eventNode);
        }

        protected override string BubbleMessageWithKey(string key)
        {
            // The message table is built on first use, and a key not in it is returned unchanged,
            // so "help3" would appear as the bubble text "help3".
            CreateMessages();
            if (!_messagges.ContainsKey(key))
            {
                return key;
            }
            return _messagges[key];
        }
        private Dictionary<string, string> _messagges;
        private void CreateMessages()
        {
            if (_messagges != null) { return; }
            _messagges = new Dictionary<string, string>();

            _messagges.Add("help1", "There's a yellow alien. I need to tap on the same side");
            _messagges.Add("help2", "There's a blue alien. I need to tap the other side");
            _messagges.Add("no1", "No, the alien is not here.");
            _messagges.Add("no2", "The blue alien is here. Tap the other side.");
            _messagges.Add("yes2", "Yes, this one.");
            _messagges.Add("yes1", "Yes, the alien is here.");

            return;
        }
    }
}
