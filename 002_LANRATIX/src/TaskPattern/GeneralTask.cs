/*
 * Drives a task's trials, with the algorithm's value shaping each next trial and each trial's
 * result fed back into the algorithm. Subclasses customize the loop through virtual hooks. An
 * overridden DoPretrial or DoPostTrial must eventually call PretrialDone or PostTrialDone, or the
 * loop stops. Callers are expected to configure the task and assign its components before Begin.
 * The _running flag gates every asynchronous continuation, and a feedback run number discards
 * stale feedback callbacks, so callbacks that arrive after End or after a newer trial do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RALNOFEN.Utility;
using UnityEngine;

namespace TaskPattern
{
    // The trial loop of a task:
    // Begin -> task view -> intro -> [NextTrial -> DoPretrial -> trial run -> evaluate -> feedback -> log -> algorithm] ... -> outro -> End.
    // Each next trial starts on a later frame (a coroutine), never inside the previous one.
    public class GeneralTask : ITask
    {
        /// <summary>
        /// Held from Begin until End, which invokes it once and clears it.
        /// </summary>
        private Action<ITask> _taskDone;
        private bool _running;
        /// <summary>
        /// At most one pending Next; ScheduleNext stops any earlier one before starting another.
        /// </summary>
        private Coroutine _nextCoroutine;
        private readonly List<ITaskTrialFeedback> _pendingFeedback = new List<ITaskTrialFeedback>();
        /// <summary>
        /// Bumped for each trial's feedback and at End; a feedback callback carrying an older
        /// number is ignored.
        /// </summary>
        private int _feedbackRun;

        // ---  ITask  ---

        public ITaskConfig Config { get; protected set; }
        public ITaskViewPresenter TaskViewPresenter { get; set; }
        public ITaskItemConfigurator ItemConfigurator { get; set; }
        public ITaskAlgorithm Algorithm { get; set; }
        public ITaskTrial Trial { get; set; }
        public ITaskTrialLogger TrialLogger { get; set; }
        public ITaskSummaryLogger TaskSummaryLogger { get; set; }
        public ITaskAccumulator TaskAccumulator { get; set; }
        public ITaskActivity IntroActivity { get; set; }
        public ITaskActivity OutroActivity { get; set; }

        // ---  The last trial  ---

        protected ITaskTrialOutput TrialOutput { get; private set; }
        protected ITaskTrialResult TrialResult { get; private set; }

        // Epoch times (ms): before the pretrial (so including an inter-trial interval), and when the trial itself starts
        protected double OldEFMatPresentationTime { get; private set; }
        protected double EFMatNonITIPresentationTime { get; private set; }

        public virtual void Configure(ITaskConfig config)
        {
            Config = config;
        }

        public virtual ITaskOutput TaskOutput()
        {
            return null;
        }

        // ---  Begin  ---

        public void Begin(Action<ITask> taskDone)
        {
            _taskDone = taskDone;
            _running = true;
            // Both times get a value at Begin, so they are set even before the first trial.
            OldEFMatPresentationTime = Epoch.Time;
            EFMatNonITIPresentationTime = OldEFMatPresentationTime;
            SetupLoggers();

            // With no presenter or no view, the intro starts at once instead of waiting for a
            // presentation callback.
            if (TaskViewPresenter == null || TaskViewPresenter.TaskView == null)
            {
                BeginIntro();
                return;
            }
            TaskViewPresenter.Present(presenter => BeginIntro());
        }

        private void BeginIntro()
        {
            // The presentation callback may arrive after End.
            if (!_running) return;
            if (IntroActivity == null)
            {
                ScheduleNext();
                return;
            }
            IntroActivity.Begin(activity => ScheduleNext());
        }

        // ---  Trial loop  ---

        private void ScheduleNext()
        {
            if (!_running) return;
            StopScheduledNext();
            // Starting Next a frame later lets the call stack of the callback that finished the
            // trial unwind first, so trials never nest.
            _nextCoroutine = CoroutineUtility.Mono.StartCoroutine(NextOnLaterFrame());
        }

        private IEnumerator NextOnLaterFrame()
        {
            yield return null;
            // Cleared before Next runs, so a ScheduleNext reached from inside Next does not stop
            // this coroutine.
            _nextCoroutine = null;
            Next();
        }

        private void StopScheduledNext()
        {
            if (_nextCoroutine == null) return;
            CoroutineUtility.Mono.StopCoroutine(_nextCoroutine);
            _nextCoroutine = null;
        }

        private void Next()
        {
            if (!_running) return;
            // Abort is checked before completion, so an aborting task never reaches the outro.
            if (ShouldAbortTask())
            {
                AbortTask(Trial);
                return;
            }

            // A task without an algorithm runs no trials and goes straight to the outro.
            if (Algorithm == null || Algorithm.IsDone())
            {
                BeginOutro();
                return;
            }

            // The base NextTrial returns the current trial, so if Trial was never set it yields
            // null and the task ends. If Trial was set, the same trial object reruns until the
            // algorithm is done.
            ITaskTrial trial = NextTrial(Trial, Algorithm.GetValue());
            if (trial == null)
            {
                BeginOutro();
                return;
            }

            Trial = trial;
            // Stamped before the pretrial, so any inter-trial interval a subclass adds there is
            // included.
            OldEFMatPresentationTime = Epoch.Time;
            DoPretrial(trial);
        }

        protected virtual ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            return currentTrial;
        }

        /// <summary>
        /// Overrides must eventually call PretrialDone, or the trial never runs.
        /// </summary>
        protected virtual void DoPretrial(ITaskTrial trial)
        {
            PretrialDone(trial);
        }

        protected void PretrialDone(ITaskTrial trial)
        {
            if (!_running) return;
            // Stamped after the pretrial, so it excludes the inter-trial interval.
            EFMatNonITIPresentationTime = Epoch.Time;
            trial.Run(TrialRunDone);
        }

        private void TrialRunDone(ITaskTrialOutput trialOutput)
        {
            if (!_running) return;
            TrialOutput = trialOutput;
            TrialResult = EvaluateTrial(Trial, trialOutput);

            // Feedback from the task view, the stimulus view and the response view, one after the other
            _pendingFeedback.Clear();
            AddFeedback(TaskViewPresenter?.TaskView);
            AddFeedback(Trial.StimulusView());
            AddFeedback(Trial.ResponseView());
            // A new run number makes any late callback from the previous trial's feedback stale.
            _feedbackRun++;
            PresentNextFeedback(_feedbackRun);
        }

        private void AddFeedback(ITaskView view)
        {
            ITaskTrialFeedback feedback = view as ITaskTrialFeedback;
            // A single object serving as more than one view is queued only once.
            if (feedback != null && !_pendingFeedback.Contains(feedback)) _pendingFeedback.Add(feedback);
        }

        private void PresentNextFeedback(int run)
        {
            while (_pendingFeedback.Count > 0)
            {
                ITaskTrialFeedback feedback = _pendingFeedback[0];
                _pendingFeedback.RemoveAt(0);
                ITaskTrialFeedbackProperties properties = CreateTrialFeedbackProperties(feedback, TrialOutput, TrialResult);
                // Views with no properties are skipped. Since the base returns null, a plain
                // GeneralTask shows no feedback and goes straight to FinishTrial.
                if (properties == null) continue;

                bool answered = false;
                feedback.PresentTrialFeedback(properties, sender =>
                {
                    // The answered flag ignores repeated callbacks from one view; the run check
                    // ignores callbacks from an earlier trial or after End.
                    if (answered || run != _feedbackRun) return;
                    answered = true;
                    PresentNextFeedback(run);
                });
                // Waits for this view's callback, which continues with the remaining queue.
                return;
            }
            FinishTrial();
        }

        private void FinishTrial()
        {
            if (!_running) return;
            // Order: end the trial, log it, accumulate it, then inform the algorithm. The as cast
            // passes null when the result does not implement ITaskAlgorithmResult.
            Trial.End();
            LogTrialOutput(TrialOutput);
            AddResultsToAccumulator(TrialResult, TrialOutput);
            Algorithm?.SetResult(TrialResult as ITaskAlgorithmResult);
            DoPostTrial();
        }

        /// <summary>
        /// Overrides must eventually call PostTrialDone, or no next trial is scheduled.
        /// </summary>
        protected virtual void DoPostTrial()
        {
            PostTrialDone();
        }

        protected void PostTrialDone()
        {
            ScheduleNext();
        }

        // ---  Trial evaluation and feedback  ---

        protected virtual ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            return new GeneralTaskTrialResult();
        }

        protected virtual ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialFeedback trialFeedback, ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            return CreateTrialFeedbackProperties(trialOutput, trialResult);
        }

        protected virtual ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            return null;
        }

        protected GeneralTaskResponseOutput ResponseOutput(ITaskTrialOutput trialOutput)
        {
            // Null when the output or its response is not of the general types.
            return (trialOutput as GeneralTaskTrialOutput)?.responseOutput as GeneralTaskResponseOutput;
        }

        protected ITaskResponderOutput ResponderOutput(ITaskTrialOutput trialOutput)
        {
            return (ResponseOutput(trialOutput) as ITaskResponderOutputSource)?.ResponderOutput();
        }

        // ---  Logging  ---

        protected virtual void SetupLoggers()
        {
        }

        protected virtual void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            TrialLogger?.AddRecord(new GeneralTaskTrialLoggerRecord { trialOutput = trialOutput });
        }

        protected virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            TaskAccumulator?.AddResults(taskTrialResult, trialOutput);
        }

        protected virtual void FinalizeLoggers()
        {
            TrialLogger?.Finalize();
            // With no accumulator, the summary record carries a null output.
            TaskSummaryLogger?.Finalize(new GeneralTaskSummaryLoggerRecord { accumulatorOutput = TaskAccumulator?.Output() });
        }

        // ---  Abort  ---

        protected virtual bool ShouldAbortTask()
        {
            return false;
        }

        protected virtual void AbortTask(ITaskTrial trial)
        {
            // The trial ends first; End then finalizes the loggers.
            trial?.End();
            End();
        }

        // ---  End  ---

        private void BeginOutro()
        {
            if (OutroActivity == null)
            {
                End();
                return;
            }
            OutroActivity.Begin(activity => End());
        }

        public void End()
        {
            if (!_running) return;
            // Cleared first, so a re-entrant End, for example from taskDone, returns at once.
            _running = false;
            StopScheduledNext();
            _pendingFeedback.Clear();
            // Invalidates any feedback callback still outstanding.
            _feedbackRun++;

            TaskViewPresenter?.TaskView?.Dismiss();
            FinalizeLoggers();

            // The callback is cleared before it is invoked, so it runs once. A Begin called from
            // inside it keeps its new callback.
            Action<ITask> taskDone = _taskDone;
            _taskDone = null;
            taskDone?.Invoke(this);
        }
    }
}
