/*
 * Hosts the Number Line task view and its optional progress bar. Presenting activates the
 * container and, when the config asks for it, binds a progress bar. TrialWillRun, called before
 * each trial, presents the bar at the stored progress. PresentTrialFeedback stores the new
 * progress, shows it and completes at once. Dismissing hides the bar before the container.
 */
using System;
using DG.Tweening;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;


namespace EFMatNumberLine
{
    public class EFMatNumberLineTaskView : GeneralTaskView, ITaskTrialFeedback, EFMat.ITrialLifecycleDelegate
    {
        private EFMatNumberLineProgressBar _progressBar;
        

        private EFMatNumberLineTaskViewElements _elements => Elements as EFMatNumberLineTaskViewElements;
        private EFMatNumberLineTaskViewConfig _config => Config as EFMatNumberLineTaskViewConfig;
        
        public EFMatNumberLineProgressBar ProgressBar => _progressBar;

        /// <summary>
        /// Last progress value from feedback, carried into the next TrialWillRun; it is reset to 0
        /// whenever a bar is added.
        /// </summary>
        private float _progress;

        protected override bool DoPresent()
        {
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
        public EFMatNumberLineProgressBar AddProgressbar()
        {
            _progress = 0;

            // Reuses an existing bar across presents and rebinds it to the serialized elements
            // each time.
            if (_progressBar == null) _progressBar = new EFMatNumberLineProgressBar();
            _progressBar.SetElements(_elements.progressBarElements);

            return _progressBar;
        }
        private void PresentProgressBar() => _progressBar?.Present();
        private void DismissProgressBar() => _progressBar?.Dismiss();

        public void TrialWillRun(ITaskTrial trial)
        {
            _progressBar?.Present();
            _progressBar?.UpdateProgress(_progress);
        }

        public void TrialDidRun(ITaskTrial trial)
        {
            
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            EFMatNumberLineFeedbackProperties feedbackProperties =
                properties as EFMatNumberLineFeedbackProperties;

            _progress = feedbackProperties.progress;
            _progressBar?.UpdateProgress(_progress);

            // Calls done synchronously, so feedback adds no delay of its own.
            done?.Invoke(this);
        }
        
    }
}
