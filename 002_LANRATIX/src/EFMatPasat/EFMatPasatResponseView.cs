/*
 * Shows the numbered answer buttons for a trial and records the number that is tapped. Before each
 * present, a shared presenter is pointed at the scene's buttons, layout and item config.
 * Presenting numbers and enables the buttons, and each enabled button reports minSum plus its
 * index. A tap disables every button, so no further taps are taken for that trial. On the first
 * trial, marked by a negative previousCueNumber, the view disables the buttons once the responder
 * finishes startup and then answers by itself after half a second. The responder reads the result
 * through GetAnswerOptions and GetSelectedAnswer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using System.Linq;

namespace EFMatPasat
{
    public class EFMatPasatResponseView : GeneralTaskResponseView,
        ITaskTrialFeedback, IEFMatPasatStimulusViewDelegate
    {   
        protected EFMatPasatResponseItemPresenter _buttonsPresenter;
        private int selectedAnswer;

        protected Action<ITaskTrialFeedback> _trialFeedbackDone;

        private EFMatPasatResponseViewElements _elements => Elements as EFMatPasatResponseViewElements;
        private EFMatPasatResponseViewConfig _config => Config as EFMatPasatResponseViewConfig;

        protected override void PreparePresent()
        {
            // The presenter is created once; its inputs are reassigned on every call so that each
            // trial's item config is used.
            if (_buttonsPresenter == null)
            {
                _buttonsPresenter = new EFMatPasatResponseItemPresenter();
            }
            
            _buttonsPresenter.buttons = _elements.buttons;
            _buttonsPresenter.layout = _elements.layout;
            _buttonsPresenter.itemConfig = _config.itemConfig;
            _buttonsPresenter.PreparePresent();
        }

        protected override bool DoPresent()
        {
            var result = base.DoPresent();
            // Reset so that an answer from the previous trial is not reported; it stays 0 if
            // nothing is tapped.
            selectedAnswer = 0;

            _buttonsPresenter.Present();

            // enable buttons
            EnableButtons(true);

            return result;
        }

        public override void ResponderFinishedStartup()
        {
            // Auto-answering applies only to the first trial.
            if (!IsFirstTrial())
            {
                return;
            }

            EnableButtons(false);
            AutoRespondForFirstTrial();
        }

        protected override bool DoDismiss()
        {
            _buttonsPresenter.Dismiss();

            return false;
        }

        protected override void AddListeners()
        {
            // Existing handlers are cleared first so repeated calls do not stack duplicates.
            RemoveListeners();

            for (int i = 0; i < _buttonsPresenter.EnabledCount; ++i)
            {
                // Declared inside the loop so each closure captures its own value: with minSum 2,
                // the first three buttons report 2, 3 and 4.
                int num = _config.itemConfig.minSum + i;
                _elements.buttons[i].button.onClick.AddListener(() =>
                {
                    TappedButton(num);
                });
            }
        }

        protected override void RemoveListeners()
        {
            for (int i = 0; i < _elements.buttons.Count; ++i)
            {
                _elements.buttons[i].button.onClick.RemoveAllListeners();
            }
        }

        private void EnableButtons(bool enable)
        {
            for (int i = 0; i < _elements.buttons.Count; ++i)
            {
                // Disabling the Button component stops clicks while the button stays visible; the
                // presenter handles the dimming.
                _elements.buttons[i].button.enabled = enable;
            }
            
            _buttonsPresenter.ShowEnabledStatus(enable);
        }

        protected override void TappedButton(int index)
        {
            EnableButtons(false);

            // Stores the button's number, the value passed in from the click handler.
            selectedAnswer = index;

            base.TappedButton(index);
        }

        public void AutoRespondForFirstTrial()
        {
            RunAfterDelay(0.5f, ContinueFirstTrial);
        }

        private void ContinueFirstTrial()
        {
            // The fixed value 8 is passed as though that button had been tapped.
            int num = 8;
            TappedButton(num);
        }

        private bool IsFirstTrial()
        {
            // A negative previous cue number marks the first trial.
            return _config.itemConfig.previousCueNumber < 0;
        }

        public virtual void PresentTrialFeedback(
            ITaskTrialFeedbackProperties properties,
            Action<ITaskTrialFeedback> done
        )
        {
			// response view subtypes should provide specialized feedback, e.g., animation
			// for the tapped response item, etc.

			_trialFeedbackDone = done;
            var castedProperties = properties as EFMatPasatFeedbackProperties;

            Debug.Log($"[EFMatPasatResponseView] PresentTrialFeedback: {castedProperties.duration}\n");

            // The base feedback does nothing but wait out the duration.
            RunAfterDelay(castedProperties.duration, FeedbackDone);
        }

        protected void FeedbackDone()
        {
            _trialFeedbackDone?.Invoke(this);
            _trialFeedbackDone = null;
        }

        public string GetAnswerOptions()
        {
            // create a string from the elements.buttons of each answer that
            // has an active component in the Hierarchy of its transform, e.g.,
            // string = "number option 1, number option 2, ..."
            string answerOptions = "";

            foreach(var buttonView in _elements.buttons)
            {
                // Hidden containers are not active in the hierarchy, so only the shown buttons are
                // listed.
                if(buttonView.isActiveAndEnabled)
                {
                    // Three shown buttons labelled 2, 3 and 4 give "2, 3, 4".
                    answerOptions += answerOptions.Length == 0 ? buttonView.label.text : (", " + buttonView.label.text);
                }
            }

            return answerOptions;
        }

        public int GetSelectedAnswer()
        {
            return selectedAnswer;
        }
    }

    
}
