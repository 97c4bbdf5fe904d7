/*
 * Runs Corsi trials inside the GeneralTask flow. NextTrial updates the item configurator for the
 * algorithm's sequence index and gives the stimulus view its config. EvaluateTrial scores the
 * tapped buttons against the dataset evaluator. The logging and accumulation hooks push each
 * result out together with the externally set distractor counts. In complex mode the task becomes
 * the stimulus view's sequence delegate, so after each presented item it can hide the view and
 * hand control to an outer sequenceDelegate, which later calls ResumePresentSequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EFMat;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTask : GeneralTask, IStimulusSequenceDelegate, IResumablePresentationSequence
    {
        public IStimulusSequenceDelegate sequenceDelegate;

        protected IResumablePresentationSequence _resumablePresentationSequence;

        protected EFMatCorsiItemConfigurator _itemConfigurator => ItemConfigurator as EFMatCorsiItemConfigurator;

        protected EFMatCorsiTaskConfig _taskConfig => Config as EFMatCorsiTaskConfig;

        /// <summary>
        /// Zero-based index of the last presented sequence item in the current trial. It is -1
        /// until the first item arrives.
        /// </summary>
        int stimNum = 0;

        /// <summary>
        /// The three distractor counts are written only through the public setters. Their latest
        /// values are handed to the accumulator with every trial.
        /// </summary>
        int distractorHits;

        int distractorMisses;

        int distractorNoResponses;

        protected override void DoPretrial(ITaskTrial trial)
        {
            // Starting at -1 means the first PresentedSequenceItem call raises stimNum to 0, so
            // GetStimNum reports a zero-based item index.
            stimNum = -1;
            PretrialDone(trial);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            ResponseOutput(trialOutput);
            var responderOutput = ResponderOutput(trialOutput) as EFMatCorsiResponderOutput;
            var tappedButtons = responderOutput.tappedButtons;
            var timedOut = responderOutput.timedOut;
            // The target sequence is copied into a new list before checking. numPerfect and
            // numImperfect from the checker become the result's perfect and imperfect counts.
            var (correct, numPerfect, numImperfect) = EFMatCorsiCorrectnessChecker.CheckCorrectness(new List<int>(_taskConfig.dataset.Evaluator.GetTargetSequence()), tappedButtons);
            // responseTime is set to -1 for a timed-out trial. Both isCorrect and perfectAnswer
            // come from IsCorrect.
            return new EFMatCorsiTaskTrialResult
            {
                presentationTime = OldEFMatPresentationTime,
                responseTime = responderOutput.timedOut ? -1 : responderOutput.responseTime,
                responseStartTime = responderOutput.responseStart,
                response = tappedButtons,
                clearCount = responderOutput.clearCount,
                tappedButtonCount = responderOutput.tappedButtons.Count,
                isCorrect = IsCorrect(tappedButtons, timedOut),
                perfectAnswer = IsCorrect(tappedButtons, timedOut),
                numberPerfect = numPerfect,
                numberImperfect = numImperfect,
                actionLog = responderOutput.actionLog,
                timedOut = responderOutput.timedOut,
            };
        }

        /// <summary>
        /// A timed-out trial is never correct, whatever was tapped. Otherwise the dataset's
        /// evaluator judges the tap order.
        /// </summary>
        protected virtual bool IsCorrect(List<int> buttonIndexesInOrderThatUserTappedThem, bool timedOut)
        {
            return !timedOut && _taskConfig.dataset.Evaluator.Evaluate(buttonIndexesInOrderThatUserTappedThem);
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            return null;
        }

        /// <summary>
        /// The configurator is refreshed with the algorithm's sequence index and the previous
        /// trial's output and result before anything else reads StimConfigs.
        /// </summary>
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var itemConfiguratorParams = new GeneralTaskItemConfiguratorParams
            {
                trialIndex = (algorithmValue as InfiniteSequenceAlgorithmValue).SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult,
            };
            var itemConfigurator = _itemConfigurator;
            itemConfigurator.UpdateConfiguration(itemConfiguratorParams);
            // When the configurator yields no stimulus configs, null is returned and the current
            // trial is not prepared.
            if(itemConfigurator.StimConfigs == null)
            {
                return null;
            }

            var stimulusView = StimulusView(currentTrial);
            // Only in complex mode does the view report each presented item back to this task.
            // That report is what allows the pause in PresentedSequenceItem.
            stimulusView.sequenceDelegate = _taskConfig.isComplex ? this : null;

            // NextStimulusViewConfig reads StimConfigs, so it has to run after
            // UpdateConfiguration. The response view then gets the stimulus view as its delegate
            // for this trial.
            stimulusView.SetConfig(NextStimulusViewConfig());
            ((EFMatCorsiResponseView)currentTrial.ResponseView()).viewDelegate = stimulusView;
            return currentTrial;
        }

        protected EFMatCorsiStimulusView StimulusView(ITaskTrial trial)
        {
            return trial.StimulusView() as EFMatCorsiStimulusView;
        }

        /// <summary>
        /// Combines fixed timing values from the task config with this trial's item configs.
        /// TimingConfig becomes null if it is not an EFMatCorsiTimingConfig.
        /// </summary>
        protected virtual EFMatCorsiStimulusViewConfig NextStimulusViewConfig()
        {
            var itemConfigurator = _itemConfigurator;
            return new EFMatCorsiStimulusViewConfig
            {
                timingConfig = _taskConfig.TimingConfig as EFMatCorsiTimingConfig,
                stimulusSet = _taskConfig.stimulusSet,
                itemConfigs = itemConfigurator.StimConfigs,
                cueTime = _taskConfig.cueTime,
                betweenCueTime = _taskConfig.betweenCueTime,
                slideDownDuration = _taskConfig.slideDownDuration,
                slideUpDuration = _taskConfig.slideUpDuration,
            };
        }

        protected virtual EEFMatCorsiResponseViewConfig NextResponseViewConfig()
        {
            return new EEFMatCorsiResponseViewConfig
            {
                timingConfig = _taskConfig.TimingConfig as EFMatCorsiTimingConfig,
            };
        }

        public int GetTrialIndex()
        {
            // Reads the algorithm's current value, which must be an
            // InfiniteSequenceAlgorithmValue.
            return (Algorithm.GetValue() as InfiniteSequenceAlgorithmValue).SequenceIndex;
        }

        public int GetStimNum()
        {
            return stimNum;
        }

        public void SetDistractorHits(int hits)
        {
            distractorHits = hits;
        }

        public void SetDistractorMisses(int misses)
        {
            distractorMisses = misses;
        }

        public void SetDistractorNoResponses(int noResponses)
        {
            distractorNoResponses = noResponses;
        }

        /// <summary>
        /// The stimulus view calls this after each item. The sender is stored so presentation can
        /// resume later. With an outer delegate, the view is hidden and this task is passed on as
        /// the sender, so the outer code resumes through this task. Without one, presentation
        /// resumes at once.
        /// </summary>
        public virtual void PresentedSequenceItem(IResumablePresentationSequence sender)
        {
            _resumablePresentationSequence = sender;
            stimNum++;
            if (sequenceDelegate != null)
            {
                StimulusView(Trial)?.Show(false);
                sequenceDelegate.PresentedSequenceItem(this);
                return;
            }
            ResumePresentSequence();
        }

        /// <summary>
        /// The stored sequence is taken and the field is cleared before resuming. Any
        /// PresentedSequenceItem raised during the resume therefore stores its own sender afresh.
        /// </summary>
        public virtual void ResumePresentSequence()
        {
            StimulusView(Trial)?.Show(true);
            var resumablePresentationSequence = _resumablePresentationSequence;
            _resumablePresentationSequence = null;
            resumablePresentationSequence.ResumePresentSequence();
        }

        /// <summary>
        /// Both loggers get the same start time and log name. Stage info and script context are set
        /// only when LoggingMeta exists.
        /// </summary>
        protected override void SetupLoggers()
        {
            (TrialLogger as EFMatTrialLogger).startTime = OldEFMatPresentationTime;
            (TrialLogger as EFMatTrialLogger).logName = "Corsi";
            (TaskSummaryLogger as EFMatSummaryLogger).startTime = OldEFMatPresentationTime;
            (TaskSummaryLogger as EFMatSummaryLogger).logName = "Corsi";

            // A null config or null LoggingMeta leaves the serialized context fields untouched.
            var loggingMeta = _taskConfig?.LoggingMeta;
            if (loggingMeta == null)
            {
                return;
            }
            (TrialLogger as EFMatTrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            (TaskSummaryLogger as EFMatSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            // The trial logger is given the current sequence index and configurator first, so the
            // row it adds reflects this trial's items.
            var trialValue = Algorithm.GetValue() as InfiniteSequenceAlgorithmValue;
            (TrialLogger as EFMatCorsiTrialLogger).SetTrialIndex(trialValue.SequenceIndex);
            (TrialLogger as EFMatCorsiTrialLogger).SetConfigurator(_itemConfigurator, _taskConfig);
            (TrialLogger as EFMatTrialLogger).AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// Config and distractor counts are pushed before AddResults on every trial, so the
        /// accumulator always works with the latest values.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            (TaskAccumulator as EFMatCorsiAccumulator).SetTaskConfig(_taskConfig);
            (TaskAccumulator as EFMatCorsiAccumulator).SetDistractorVariables(distractorHits, distractorMisses, distractorNoResponses);
            (TaskAccumulator as EFMatAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// Order matters: the trial logger is ended, then the summary logger receives stim type and
        /// config before Finalize consumes the accumulator output.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            (TrialLogger as EFMatTrialLogger).EndTrialLogger();
            (TaskSummaryLogger as EFMatCorsiSummaryLogger).SetStimType(_taskConfig.stimType);
            (TaskSummaryLogger as EFMatCorsiSummaryLogger).SetTaskConfig(_taskConfig);
            (TaskSummaryLogger as EFMatSummaryLogger).Finalize((TaskAccumulator as EFMatAccumulator).Output());
        }
    }
}
