/*
 * Presents the two response buttons for a countermanding trial and tracks whether the trial ended
 * by timeout. Each present clears the timeout flag and shows both buttons. Listeners map button A
 * to index 0 and button B to index 1, and both buttons are disabled on the first tap and whenever
 * listeners are removed. Feedback hides both buttons and, after the properties' duration, calls
 * the stored done callback once.
 */
using System;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
    public class EFMatCountermandingResponseView : EFMatCongruencyResponseView, ITaskTrialFeedback
    {
        Action<ITaskTrialFeedback> _feedbackDone;
        private bool _isTimeout;

        private EFMatCountermandingResponseViewElements _elements
        {
            get
            {
                return Elements as EFMatCountermandingResponseViewElements;
            }
        }

        protected override bool DoPresent()
        {
            bool response = base.DoPresent();
            // The reset runs after the base present so a timeout from the previous trial is not
            // carried into this one.
            ResetVariables();
            ShowButtons(true);
            return response;
        }

        private void ShowButtons(bool show)
        {
            _elements.responseA.button.gameObject.SetActive(show);
            _elements.responseB.button.gameObject.SetActive(show);
        }

        protected override void AddListeners()
        {
            // Clearing first keeps each button to one tap handler even if listeners are added
            // again.
            RemoveListeners();
            _elements.responseA.button.onClick.AddListener(delegate { TappedButton(0); });
            _elements.responseB.button.onClick.AddListener(delegate { TappedButton(1); });

            EnableButtons(true);
        }

        protected override void RemoveListeners()
        {
            _elements.responseA.button.onClick.RemoveAllListeners();
            _elements.responseB.button.onClick.RemoveAllListeners();

            EnableButtons(false);
        }

        private void EnableButtons(bool enable)
        {
            _elements.responseA.button.enabled = enable;
            _elements.responseB.button.enabled = enable;
        }

        protected override void TappedButton(int index)
        {
            // Both buttons are disabled before the base handler runs, so a second tap on either
            // one is ignored.
            EnableButtons(false);
            base.TappedButton(index);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;

            EFMatCongruencyFeedbackProperties p = properties as EFMatCongruencyFeedbackProperties;

            ShowButtons(false);

            RunAfterDelay(p.duration, FeedbackDone);
        }

        private void FeedbackDone()
        {
            _feedbackDone?.Invoke(this);
            // Cleared after the call so the callback runs at most once per feedback.
            _feedbackDone = null;
        }

        public void HandleTimeout()
        {
            // The flag is set before ResponseDone so anything reading IsTimeout during that call
            // already sees true.
            _isTimeout = true;
            ResponseDone();
        }

        public bool IsTimeout()
        {
            return _isTimeout;
        }

        public void ResetVariables()
        {
            _isTimeout = false;
        }
    }

    public class EFMatCountermandingResponseViewConfig : EFMatCongruencyResponseViewConfig
    {
    }

    public class EFMatCountermandingResponseViewElements : EFMatCongruencyResponseViewElements
    {
        public EFMatCountermandingResponseItemViewElements responseA;
        public EFMatCountermandingResponseItemViewElements responseB;
    }

    public class EFMatCountermandingResponseItemView : GeneralTaskView
    {
    }
    public class EFMatCountermandingResponseItemViewConfig : ITaskViewConfig
    {
    }

    public class EFMatCountermandingResponseItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public UnityEngine.UI.Button button;
    }
}
