/*
 * Runs the PASAT addition task on top of the general task flow. For each new trial it updates the
 * item configurator from the algorithm's sequence index and builds fresh stimulus and response
 * view configs. Each finished trial is scored, turned into feedback properties, logged and added
 * to the accumulator. Scoring and feedback treat the first trial, marked by a negative previous
 * cue, specially, because there is no earlier number to add. Both loggers share a start time and
 * the name "Pasat", and item data is handed to the logger and the accumulator before results are
 * added.
 */
using System;
using TaskPattern;
using EFMat;
using UnityEngine;

namespace EFMatPasat {
    public class EFMatPasatTask : GeneralTask, IAssessmentTask
    {
        #region props
        
        protected EFMatPasatItemConfigurator _itemConfigurator {
            get { return ItemConfigurator as EFMatPasatItemConfigurator; }
        }
        
        protected EFMatPasatTaskConfig _taskConfig {
            get { return Config as EFMatPasatTaskConfig; } // Must be called after SetConfig 
        }

        #endregion

        /// <summary>
        /// Combines the configurator's current item with what the responder recorded. The
        /// correctness check uses SelectedInt from the response output, while selectedAnswer is
        /// copied from the responder output.
        /// </summary>
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var previousResponseOutput = this.ResponseOutput(trialOutput);
            
            EFMatPasatResponderOutput responderOutput = ResponderOutput(trialOutput) as EFMatPasatResponderOutput;

            var outcome = new EFMatPasatTaskTrialResult {
                currentCue = _itemConfigurator.Trial.currentCueNumber,
                previousNumber = _itemConfigurator.Trial.previousCueNumber,
                
                correctSum = _itemConfigurator.Trial.sum,
                setOfAnswerOptions = responderOutput.answerOptions,
                selectedAnswer = responderOutput.selectedAnswer,

                presentationTime = OldEFMatPresentationTime,
                responseTime = responderOutput.responseTime,
                reactionTime = responderOutput.reactionTime,
                timedOut = responderOutput.timedOut,
                isCorrect = IsCorrect(previousResponseOutput.SelectedInt, this._itemConfigurator.Trial)
            };

            return outcome;
        }

        /// <summary>
        /// The first trial always scores as correct because no sum is asked. On later trials the
        /// choice must equal the item's sum; for example, 9 against a sum of 9 is correct, and 8 is
        /// not.
        /// </summary>
        private bool IsCorrect(int selectedInt, EFMatPasatDatasetItem item)
        {
            Debug.Log("[EFMatPasatTask] IsCorrect\n");
            if (IsFirstTrial()) {
                return true;
            }
            
            return selectedInt == item.sum;
        }

        /// <summary>
        /// Reads StimulusItemConfig rather than Trial, so it reflects the configurator's latest
        /// UpdateConfiguration.
        /// </summary>
        protected bool IsFirstTrial()
        {
            return _itemConfigurator.StimulusItemConfig.previousCueNumber < 0;
        }
        
        
        /// <summary>
        /// Feedback lasts a fixed 0.5, whatever the timing config says.
        /// </summary>
        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            var previousResponseOutput = this.ResponseOutput(trialOutput);
            var result = trialResult as GeneralTaskTrialResult;

            var props = new EFMatPasatFeedbackProperties {
                timingConfig = _taskConfig.TimingConfig as EFMatPasatTimingConfig,
                
                duration = 0.5f,
                isCorrect = result.isCorrect,
                selectedSum = previousResponseOutput.SelectedInt,
                correctSum = _itemConfigurator.Trial.sum,
                skipFeedback = false
            };

            // On the first trial both sums are replaced by the current cue, and feedback is
            // skipped.
            if (IsFirstTrial()) {
                props = FirstTrialFeedbackProperties(props);
            }
            
            
            return props;
        }

        protected EFMatPasatFeedbackProperties FirstTrialFeedbackProperties(EFMatPasatFeedbackProperties props)
        {
            props.selectedSum = _itemConfigurator.StimulusItemConfig.currentCueNumber;
            props.correctSum = _itemConfigurator.StimulusItemConfig.currentCueNumber;
            props.skipFeedback = true;
            return props;
        }

        
        /// <param name="currentTrial">The trial object</param>
        /// <param name="algorithmValue">The algorithm value</param>
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            // The index must be written and the configuration updated before the view configs are
            // built, because both configs read StimulusItemConfig. The same trial object is
            // updated and returned.
            SimpleSequenceAlgorithmValue algoValue = algorithmValue as SimpleSequenceAlgorithmValue;
            _itemConfigurator.trialIndex = algoValue.SequenceIndex;
            _itemConfigurator.UpdateConfiguration();
            
            var trial = currentTrial;
            
            EFMatPasatResponseView responseView = trial.ResponseView() as EFMatPasatResponseView;
            // A missing response view is tolerated here, but the stimulus view is dereferenced
            // without a check.
            responseView?.SetConfig(NextResponseViewConfig());
            
            EFMatPasatStimulusView stimView = trial.StimulusView() as EFMatPasatStimulusView;
            stimView.SetConfig(NextStimulusViewConfig());
            
            // Links the stimulus view to the response view as its delegate; this is null if no
            // response view was found.
            stimView.viewDelegate = responseView;
            
            return  trial;
        }

        /// <summary>
        /// Virtual so that subclasses can change the config; both views receive the same
        /// StimulusItemConfig.
        /// </summary>
        protected virtual EFMatPasatStimulusViewConfig NextStimulusViewConfig()
        {
            var c = _itemConfigurator;
            
            var stimConfig = new EFMatPasatStimulusViewConfig {
                timingConfig = _taskConfig.TimingConfig as EFMatPasatTimingConfig,
                itemConfig = c.StimulusItemConfig,
                cueTime = _taskConfig.cueTime,
            };

            return stimConfig;
        }
        
        protected virtual EFMatPasatResponseViewConfig NextResponseViewConfig()
        {
            var responseTimingConfig = _taskConfig.TimingConfig as EFMatPasatTimingConfig;
            var c = _itemConfigurator;
            
            var responseConfig = new EFMatPasatResponseViewConfig() {
                timingConfig = responseTimingConfig,
                itemConfig = c.StimulusItemConfig
            };

            return responseConfig;
        }

        /// <summary>
        /// Names and start times are set before the metadata check, so they apply even when no
        /// logging metadata is configured.
        /// </summary>
        protected override void SetupLoggers()
        {
            var trialLogger = (EFMatTrialLogger)TrialLogger;
            var summaryLogger = (EFMatSummaryLogger)TaskSummaryLogger;

            trialLogger.startTime = OldEFMatPresentationTime;
            trialLogger.logName = "Pasat";
            
            summaryLogger.startTime = OldEFMatPresentationTime;
            summaryLogger.logName = "Pasat";

            var loggingMeta = this._taskConfig?.LoggingMeta;
            if(loggingMeta == null){return;}
            
            trialLogger.serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            summaryLogger.serializedScriptContext = loggingMeta.serializedScriptingContext;
        }
        
        /// <summary>
        /// The item data is set first, so the results added next are paired with the current item.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            ((EFMatPasatTrialLogger)TrialLogger).SetItemConfig(_itemConfigurator);
            ((EFMatTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// Trial data is set before AddResults, matching the order the logger uses.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((EFMatPasatAccumulator)TaskAccumulator).SetTrialData(_itemConfigurator);
            ((EFMatAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// The trial logger is ended first, and then the summary is finalized from the
        /// accumulator's output.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
            
            ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMatAccumulator)TaskAccumulator).Output());
        }

    }
    
    /// <summary>
    /// Public fields with defaults. By default, the first sum range is 6 to 10 and the second is 11
    /// to 14.
    /// </summary>
    [Serializable]
    public class EFMatPasatTaskConfig : ITaskConfig, ITaskTimingConfigSource, IEFMatHasLoggingMeta {

        public EFMatLoggingMeta LoggingMeta { get; set; }

        public ITaskTimingConfig TimingConfig {get; set;}

        //to only have the task portion run (no tutorial or block explanation)
        public bool taskOnly;

        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;

        public EFMatPasatDataSource dataSource;
        public EFMatPasatDataset dataset;

        public EFMatPasatStimulusSet stimulusSet;
        
        public int minSumFirstSet = 6;
        public int maxSumFirstSet = 10;

        public int minSumSecondSet = 11;
        public int maxSumSecondSet = 14;
        
        public int numTrialsPerPracticeBlock = 6;
        public int numTrialsPerBlock = 21;

        public float cueTime = 1.0f;
        
        public float stimPrepDuration = 1.0f; 
        public float cueDuration = 3.0f;
        public float highlightDuration = 1.0f;

        public bool usingRemedial;
        public int practiceErrorsForRemedial;
    }

    /// <summary>
    /// The per-trial record filled by EvaluateTrial; the answer options arrive as a single string.
    /// </summary>
    public class EFMatPasatTaskTrialResult : GeneralTaskTrialResult
    {
        public string setOfAnswerOptions;
        public double presentationTime;
        public double responseTime;
        public double reactionTime;
        public bool timedOut;

        public int currentCue;
        public int previousNumber;
        public int correctSum;
        public int selectedAnswer;
    }
}
