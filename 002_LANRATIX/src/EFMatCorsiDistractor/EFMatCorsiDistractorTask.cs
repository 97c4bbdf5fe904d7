/*
 * Runs the distractor trials of a congruency task and keeps their scores. NextTrial advances the
 * item configurator and gives the current trial's two views fresh configs. EvaluateTrial scores
 * each answer through the dataset's evaluator, updates running accuracy and the hit, miss and
 * no-response counts, and returns the result that LogTrialOutput hands to the trial logger.
 * Post-trial handling waits on an optional delegate, which must call ResumeTask to continue. The
 * caller supplies the trial index and stimulus number, which are used only in the log.
 */
using System;
using UnityEngine;
using TaskPattern;
using RALNOFEN.Core;
using RALNOFEN.Localization;
using EFMat;
using EFMat.EFMatCongruencyDataset;
using EFMatCongruency;
using MelodySigning;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTask : EFMatCongruencyTask, IResumableTask
    {

        protected EFMatCorsiDistractorTaskConfig _taskConfig => Config as EFMatCorsiDistractorTaskConfig;
        protected EFMatCorsiDistractorItemConfigurator _itemConfigurator => ItemConfigurator as EFMatCorsiDistractorItemConfigurator;
         
        /// <summary>
        /// Starts at 100, the value shown until the first trial is scored.
        /// </summary>
        double accuracy = 100.0;
        int numCorrect = 0;
        int numTotal = 0;
        int simpleCorsiTrialIndex;
        int stimNum;

        int distractorHits;
        int distractorMisses;
        int distractorNoResponses;

        public IPostTrialDelegate postTrialDelegate ;

        protected override void DoPretrial(ITaskTrial trial)
        {
            PretrialDone(trial);
        }

        public void ResumeTask()
        {
            PostTrialDone();
        }

        protected override void DoPostTrial()
        {
            // Without a delegate the task continues at once; with one, it waits until ResumeTask
            // is called.
            if ( postTrialDelegate == null ) {
                ResumeTask();
                return;
            }

            postTrialDelegate.TrialDidFinish( this );
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            _ = ResponseOutput(trialOutput);

            EFMatCorsiDistractorResponderOutput responderOutput = ResponderOutput(trialOutput) as EFMatCorsiDistractorResponderOutput;

            bool correct = IsCorrect(trial, trialOutput);

            if(correct) {
                numCorrect ++;
                numTotal ++;
            } 
            else {
                numTotal ++;
            }

            // Timeout is checked first, and IsCorrect also returns false on timeout, so a
            // timed-out trial counts as no response rather than a miss; every trial adds to
            // exactly one of the three counts.
            if(responderOutput.timedOut){
                
                distractorNoResponses++;
            } else if(correct){
                distractorHits++;
            }
            else {
                distractorMisses++;
            }

            // Gives an integer percent rounded down: 2 correct out of 3 is 66.67, floored to 66.
            // numTotal is at least 1 here, so the division is defined.
            accuracy = ((double)numCorrect/(double)numTotal)*100;
            accuracy =  Math.Floor(accuracy);

            return new EFMatCorsiDistractorTaskTrialResult
            {
                isCorrect = correct,
                accuracyAfterAnswer = accuracy,
                firstClickTime = responderOutput.firstClickTime,
                presentationTime = EFMatNonITIPresentationTime,
                responseTime = responderOutput.responseTime,
                timedOut = responderOutput.timedOut
            };
        }

        private bool IsCorrect(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var res = ResponseOutput(trialOutput);
            var resp = ResponderOutput(trialOutput) as EFMatCorsiDistractorResponderOutput;


            if (resp.timedOut)
            {
           
                return false;
            }

            // Selected index 0 maps to Left and any other index to Right before the evaluator is
            // asked.
            var tapped = res.SelectedInt == 0
                ? EFMatCongruencyDatasetItem.Direction.Left
                : EFMatCongruencyDatasetItem.Direction.Right;

            // Correctness comes from the dataset's evaluator, given only the direction, so the
            // dataset must be an EFMatCorsiDistractorDataset.
            return (_taskConfig.dataset as EFMatCorsiDistractorDataset).Evaluator.Evaluate(tapped);
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            GeneralTaskItemConfiguratorParams configParams = new GeneralTaskItemConfiguratorParams();

            InfiniteSequenceAlgorithmValue alg = algorithmValue as InfiniteSequenceAlgorithmValue;

            // The configurator is driven by the sequence index plus the previous trial's output
            // and result.
            configParams.trialIndex = alg.SequenceIndex;
            configParams.trialOutput = TrialOutput;
            configParams.trialResult = TrialResult;

            _itemConfigurator.UpdateConfiguration(configParams);

            // With no stimulus config left, this returns null and sets no new view configs.
            if (_itemConfigurator.StimConfig == null) { return null; }

            (currentTrial.StimulusView() as EFMatCorsiDistractorStimulusView).SetConfig(NextStimulusViewConfig());

            (currentTrial.ResponseView() as EFMatCorsiDistractorResponseView).SetConfig(NextResponseViewConfig());
            // The same trial object and views are reused; only their configs change at each step.
            return currentTrial;
        }

        protected override EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
        {
            return new EFMatCorsiDistractorStimulusViewConfig
            {
                accuracy = accuracy,
                isBelowThreshold = false,
                stimConfig = _itemConfigurator.StimConfig,
                timingConfig = _taskConfig.TimingConfig as EFMatCorsiDistractorTimingConfig,
                stimulusSet = _taskConfig.stimulusSet
            };
        }

        protected override EFMatCongruencyResponseViewConfig NextResponseViewConfig()
        {
            return new EFMatCorsiDistractorResponseViewConfig
            {
                responseAConfig = _itemConfigurator.ResponseAConfig,
                responseBConfig = _itemConfigurator.ResponseBConfig,
                timingConfig = _taskConfig.TimingConfig as EFMatCorsiDistractorTimingConfig,
                stimulusSet = _taskConfig.stimulusSet
            };
        }

        /// <summary>
        /// Set by the caller and logged as the trial index in place of the sequence index.
        /// </summary>
        public void SetSimpleCorsiIndex(int index){
            this.simpleCorsiTrialIndex = index;
        }
        
        public void SetStimNum(int stimNumber){
            this.stimNum = stimNumber;
        }

        /// <summary>
        /// The hit, miss and no-response counts grow for the whole task instance and are not reset
        /// in this class.
        /// </summary>
        public int GetDistractorHits(){
            return distractorHits;
        }

        public int GetDistractorMisses(){
            return distractorMisses;
        }

        public int GetDistractorNoResponses(){
            return distractorNoResponses;
        }


        protected override void SetupLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).startTime = OldEFMatPresentationTime;
            ((EFMatTrialLogger)TrialLogger).logName = "CorsiComplexDistractor";

            ((EFMatSummaryLogger)TaskSummaryLogger).startTime = OldEFMatPresentationTime;
            ((EFMatSummaryLogger)TaskSummaryLogger).logName = "CorsiComplexDistractor";

            // Log names and start times are set even without logging meta; only the stage and
            // script context are skipped when it is missing.
            var loggingMeta = _taskConfig?.LoggingMeta;
            if (loggingMeta == null) { return; }

            ((EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            ((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            var taskAlg = Algorithm.GetValue() as InfiniteSequenceAlgorithmValue;

            (TrialLogger as EFMatCorsiDistractorTrialLogger).SetTrialIndex(simpleCorsiTrialIndex);

            (TrialLogger as EFMatCorsiDistractorTrialLogger).SetStimNumber(stimNum);

            (TrialLogger as EFMatCorsiDistractorTrialLogger).SetConfigurator(_itemConfigurator, _taskConfig);
            // AddResults reads the index, stimulus number and configurators set just above, so
            // they must be set first.
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// Nothing is accumulated here; scoring lives in the counters that EvaluateTrial updates.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
          
        }

        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
        }
    }
}
