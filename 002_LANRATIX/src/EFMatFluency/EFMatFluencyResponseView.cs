/*
 * Numeric keypad response view for fluency trials. Number buttons append digits to an input label,
 * the delete button removes the last digit, and the go button parses the label and submits it
 * through the base TappedButton. PreparePresent hands scene elements to the button presenter, the
 * input view and the two action views. DoPresent relies on those objects when it clears the label
 * and re-enables input. Feedback is a timed wait that ends by passing this view to the stored
 * callback.
 */
using System;
using System.Linq;
using ZENTANOR.Style;
using ResponderCue;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFluency 
{
    public class EFMatFluencyResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        protected EFMatFluencyResponseItemPresenter _buttonsPresenter;
        private EFMatFluencyResponseInputView _inputLabelView;
        private EFMatFluencyResponseItemView _deleteButtonView;
        private EFMatFluencyResponseItemView _submitButtonView;
        protected Action<ITaskTrialFeedback> _trialFeedbackDone;
        /// <summary>
        /// Holds the submitted answer. It is reset to -1 on each presentation, so -1 means nothing
        /// has been submitted yet.
        /// </summary>
        private int selectedAnswer;
        private EFMatFluencyResponseViewElements _elements => Elements as EFMatFluencyResponseViewElements;
        private EFMatFluencyResponseViewConfig _config => Config as EFMatFluencyResponseViewConfig;

        protected override void PreparePresent()
        {
            // Sub-views are created once and reused; their elements and config are reassigned on
            // every preparation.
            if (_buttonsPresenter == null)
            {
                _buttonsPresenter = new EFMatFluencyResponseItemPresenter();
            }
            _buttonsPresenter.buttons = _elements.numberButtons;
            _buttonsPresenter.itemConfig = _config.itemConfig;
            _buttonsPresenter.PreparePresent();

            if (_inputLabelView == null)
            {
                _inputLabelView = new EFMatFluencyResponseInputView();
            }
            _inputLabelView.SetElements(_elements.numberAnswer);
            
            if (_deleteButtonView == null)
            {
                _deleteButtonView = new EFMatFluencyResponseItemView();
            }
            _deleteButtonView.SetElements(_elements.deleteButton);

            if (_submitButtonView == null)
            {
                _submitButtonView = new EFMatFluencyResponseItemView();
            }
            _submitButtonView.SetElements(_elements.goButton);
        }
        protected override bool DoPresent()
        {
            bool ret = base.DoPresent();
            selectedAnswer = -1;
            _buttonsPresenter.Present();
            _inputLabelView.LabelText = "";
            EnableButtons(true);

            return ret;
        }

        /// <summary>
        /// Hides the container and dismisses the buttons without calling the base dismissal, and
        /// always returns false.
        /// </summary>
        protected override bool DoDismiss()
        {
            _buttonsPresenter.Dismiss();
            _elements.container.gameObject.SetActive(false);
            return false;
        }
        protected override void AddListeners()
        {
            // Clearing first keeps repeated calls from stacking handlers. RemoveAllListeners also
            // drops any other listener on these buttons.
            RemoveListeners();
            for (int i = 0; i < _elements.numberButtons.Count; ++i)
            {
                // Copied on each iteration so every lambda captures its own index. Capturing i
                // directly would give every button the value i has after the loop.
                int btnIndex = i;
                _elements.numberButtons[i].button.onClick.AddListener(() => { TappedButton(btnIndex); });
            }

            _elements.deleteButton.button.onClick.AddListener(RemoveLastDigit);
            _elements.goButton.button.onClick.AddListener(TappedSubmit);
        }

        protected override void RemoveListeners()
        {
            for (int i = 0; i < _elements.numberButtons.Count; i++)
            {
                _elements.numberButtons[i].button.onClick.RemoveAllListeners();
            }
            
            _elements.deleteButton.button.onClick.RemoveAllListeners();
            _elements.goButton.button.onClick.RemoveAllListeners();
        }
        
        private void EnableButtons(bool enable)
        {
            for (int i = 0; i < _elements.numberButtons.Count; i++) 
            {
                _elements.numberButtons[i].button.enabled = enable; 
            }
            
            _buttonsPresenter.ShowEnabledStatus(enable);
            // Both action buttons are switched off first. When enabling, they are turned back on
            // only if the label allows it, so disabling input leaves every button off.
            _deleteButtonView.Enable(false);
            _submitButtonView.Enable(false);

            if (enable)
            {
                UpdateActionButtons();
            }
        }
        protected override void TappedButton(int index)
        {
            // The button's list index is used as the digit, so the button at position 3 enters 3.
            AddDigit(index);
        }

        private void Submit(int val)
        {
            // Input is locked before the base handler runs, and the base receives the entered
            // number, not a button index.
            EnableButtons(false);
            this.selectedAnswer = val;
            base.TappedButton(val);
        }

        private void AddDigit(int digit)
        {
            _inputLabelView.AddDigit(digit);
            UpdateActionButtons();
        }

        private void RemoveLastDigit()
        {
            _inputLabelView.RemoveLastDigit();
            UpdateActionButtons();
        }

        private void TappedSubmit()
        {
            // The whole label is read as one number, so entering 1 then 2 submits 12.
            int enteredAnswer = Int32.Parse(_inputLabelView.LabelText);
            Submit(enteredAnswer);
        }

        private void UpdateActionButtons()
        {
            _deleteButtonView.Enable(CanDelete());
            _submitButtonView.Enable(CanSubmit());
        }

        /// <summary>
        /// Delete and submit share one rule: each is available only while the label holds at least
        /// one character.
        /// </summary>
        private bool CanDelete()
        {
            return _inputLabelView.LabelLength > 0;
        }
        private bool CanSubmit()
        {
            return _inputLabelView.LabelLength > 0;
        } 
        public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _trialFeedbackDone = done;
            EFMatFluencyFeedbackProperties props = properties as EFMatFluencyFeedbackProperties;
            Debug.Log(string.Format("[EFMatFluencyResponseView] PresentTrialFeedback: {0}\n", props.duration));
            // Feedback here is only a wait of props.duration before FeedbackDone runs.
            RunAfterDelay(props.duration, FeedbackDone);
        }
        
        protected void FeedbackDone()
        {
            // The callback is dropped after it runs, so a later FeedbackDone call does nothing.
            _trialFeedbackDone?.Invoke(this);
            _trialFeedbackDone = null;
        }

        public string GetAnswerOptions()
        {
            // Joins the labels of active, enabled buttons with ", ", with no separator before the
            // first button's label. For example, labels 6, 7 and 8 give "6, 7, 8".
            string answerOption = "";

            var first = _elements.numberButtons.First();
            var last = _elements.numberButtons.Last();
            foreach (var button in _elements.numberButtons)
            {
                if (button.isActiveAndEnabled)
                {
                    answerOption += button.Equals(first) ? button.label.text : ", " + button.label.text;
                }
            }
            return answerOption;
        }

        public int GetSelectedAnswer()
        {
            return selectedAnswer;
        }

    }
}
