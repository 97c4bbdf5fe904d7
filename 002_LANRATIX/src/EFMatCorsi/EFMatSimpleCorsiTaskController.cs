/*
 * Corsi controller that pauses its stimulus presentation after each presented item and hands
 * control to a partner controller. Each Corsi task reports presented items here. The paused
 * sequence is stored, and control goes to the interleaved delegate, or straight to ResumeTask when
 * there is no delegate. ResumeTask copies the partner distractor's hit, miss and no-response
 * counts into the current Corsi task and then resumes the stored sequence.
 */
using TaskPattern;
using UnityEngine;
using EFMatCorsiDistractor;

namespace EFMatCorsi
{
    public class EFMatSimpleCorsiTaskController : EFMatCorsiTaskController, IInterleavedController, IResumableTaskController, IStimulusSequenceDelegate
    {
        public IInterleavedTaskControllerDelegate interleavedTaskControllerDelegate;
        private ITaskController _otherTaskController;
        protected IResumablePresentationSequence _resumablePresentationSequence;

        protected override void BuildTasks()
        {
            base.BuildTasks();

            foreach (var task in Tasks.Tasks)
            {
                var corsiTask = task as EFMatCorsiTask;
                // Tasks that are not EFMatCorsiTask are left without this delegate.
                if (corsiTask != null) corsiTask.sequenceDelegate = this;
            }
        }

        private void UpdateTaskInfo(ITask task)
        {
            var distractorTaskController = _otherTaskController as EFMatCorsiDistractorController;
            // Without a distractor partner, only a warning is logged and the counts stay
            // unchanged, but ResumeTask still resumes the sequence.
            if (distractorTaskController == null) {
                Debug.LogWarning("Unexpected other task controller type. Expected: EFMatCorsiDistractorController\n");
                return;
            }

            var distractorTask = distractorTaskController.CurrentTask as EFMatCorsiDistractor.EFMatCorsiDistractorTask;
            var hits = distractorTask.GetDistractorHits();
            var misses = distractorTask.GetDistractorMisses();
            var noResponses = distractorTask.GetDistractorNoResponses();

            (task as EFMatCorsiTask).SetDistractorHits(hits);
            (task as EFMatCorsiTask).SetDistractorMisses(misses);
            (task as EFMatCorsiTask).SetDistractorNoResponses(noResponses);
        }

        public void ResumeTask() {
            UpdateTaskInfo(CurrentTask);

            ResumePresentSequence();
        }

        protected virtual void ReleaseControl()
        {
            // With no delegate, the sequence resumes immediately, so the controller also works on
            // its own.
            if (interleavedTaskControllerDelegate == null) ResumeTask();
            else interleavedTaskControllerDelegate.ReleaseTaskControl(this);
        }

	    public void OtherTaskFinished(ITask otherTask) {}
        public void SetOtherController(ITaskController otherController)
        {
            _otherTaskController = otherController;
        }

        public void SetOtherTask(ITask otherTask) {}
        
        public void PresentedSequenceItem(IResumablePresentationSequence sender)
        {
            Debug.Log($"[EFMatSimpleCorsiTaskController] PresentedSequenceItem - sender: {sender}\n");

            _resumablePresentationSequence = sender;
            ReleaseControl();
        }

        public void ResumePresentSequence() {
            // The stored sequence is cleared before it is resumed, so that if resuming leads
            // straight to the next PresentedSequenceItem, the newly stored sequence is not wiped
            // afterwards.
            var tempSequence = _resumablePresentationSequence;
            _resumablePresentationSequence = null;
            tempSequence.ResumePresentSequence();
        }
    }
}
