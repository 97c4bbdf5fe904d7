/*
 * The outer comparison view. Presenting it shows its container and, when includeProgess is set,
 * prepares a progress bar that is reused on later presents. At each trial start it presents the
 * bar and reapplies the stored progress, because presenting the bar resets its slider to 0. Each
 * trial's feedback stores the new progress, moves the bar and signals completion at once.
 * Dismissing the view dismisses the bar and hides the container.
 */
using System;
using UnityEngine;
using TaskPattern;
using EFMat;

namespace EFMatComparison
{
    public class EFMatComparisonTaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate
    {
        /// <summary>
        /// Created once and reused; stays null unless includeProgess was set, which makes the
        /// null-conditional calls below do nothing.
        /// </summary>
        private EFMatComparisonProgressBar _progressBar;
        private float _progress;

        private EFMatComparisonTaskViewElements _elements => Elements as EFMatComparisonTaskViewElements;
        private EFMatComparisonTaskViewConfig _config => Config as EFMatComparisonTaskViewConfig;
        public EFMatComparisonProgressBar ProgressBar => _progressBar;

        protected override bool DoPresent()
        {
            Debug.Log($"[EFMatComparisonTaskView] DoPresent - includeProgess: {_config.includeProgess}\n");
            _elements.container.gameObject.SetActive(true);

            if (_config.includeProgess)
            {
                AddProgressbar();
            }

            return false;
        }

        protected override bool DoDismiss()
        {
            DismissProgressBar();
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        protected void AddProgressbar()
        {
            Debug.Log($"[EFMatComparisonTaskView] AddProgressbar\n");
            // Reset so a re-presented view starts from an empty bar instead of the previous run's
            // value.
            _progress = 0;
            if (_progressBar == null)
            {
                _progressBar = new EFMatComparisonProgressBar();
            }

            _progressBar.SetElements(_elements.progressBarElements);
        }

        protected void DismissProgressBar()
        {
            _progressBar?.Dismiss();
        }

        // EFMat.ITrialLifecycleDelegate implementation

        public virtual void TrialWillRun(ITaskTrial trial)
        {
            Debug.Log("[EFMatComparisonTaskView] TrialWillRun\n");
            // Present sets the slider to 0, so the stored progress is applied right after to undo
            // that reset.
            _progressBar?.Present();
            _progressBar?.UpdateProgress(_progress);
        }

        public virtual void TrialDidRun(ITaskTrial trial)
        {

        }

        // ITaskTrialFeedback implementation

        public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            EFMatComparisonFeedbackProperties feedbackProperties = properties as EFMatComparisonFeedbackProperties;
            Debug.Log($"[EFMatComparisonTaskView] PresentTrialFeedback - progress: {feedbackProperties.progress}\n");
            _progress = feedbackProperties.progress;
            _progressBar?.UpdateProgress(_progress);
            // Completes at once; this view adds no timed feedback display.
            done?.Invoke(this);
        }
    }
}
