/*
 * Defines the rule-switch trial result, timing config and task config types, and the task that
 * runs rule-switch trials. Before each trial the task waits the inter-trial time. While building
 * the stimulus and response view configs from the item configurator's current trial, it copies the
 * dataset's pre-task time into the shared timing config. It then turns the tap into a response
 * tuple, scores it, and marks a switch when the problem type differs from the previous trial's.
 * Loggers and accumulator receive item data before each result, and the summary is finalized from
 * the accumulator's output.
 */
using TaskPattern;
using Data.Exporter;
using RALNOFEN.Audio;
using EFMat;
using EFMatCongruency;
using UnityEngine;
using RALNOFEN.Utility;
using RALNOFEN.MonoBase;

namespace EFMatRuleSwitch
{
          /// <summary>
          /// Per-trial outcome: times are in milliseconds, and on a timeout responseTime is -1 and
          /// response holds MAX in all three parts.
          /// </summary>
          public class EFMatRuleSwitchTaskTrialResult : GeneralTaskTrialResult
    {
            public double presentationTime;
            public double responseTime;
            public bool timedOut;
            public bool isSwitchTrial;
            public (EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor) response;

    }

    public class EFMatRuleSwitchTimingConfig : EFMatCongruencyTimingConfig
    {
        /// <summary>
        /// Seconds: EvaluateTrial multiplies it by 1000 for the millisecond presentation time.
        /// NextStimulusViewConfig and NextResponseViewConfig overwrite it with the dataset's
        /// PreTaskTime.
        /// </summary>
        public float preTaskTime = 0.5f;

    }

    public class EFMatRuleSwitchTaskConfig : EFMatCongruencyTaskConfig, ITaskTimingConfigSource
        {

            /// <summary>
            /// Must hold an EFMatRuleSwitchTimingConfig: the task casts it directly when writing
            /// preTaskTime, which throws for any other type, and uses as-casts elsewhere.
            /// </summary>
            public ITaskTimingConfig TimingConfig { get; set; }
            public EFMatCongruencyDatasetItem.StimType stimType;
            public EFMatCongruencyDatasetItem.FirstAssessment firstAssessment;
            public int mixedAssessmentSets;
            public int colorAssessmentSets;
            public int shapeAssessmentSets;

            public int singlePracticeErrorsForRemedial;
            public int mixedPracticeErrorsForRemedial;
            public bool enableColorTutorial = true;
            public bool enableColorPractice = true;
            public bool enableColorRemedial = true;
            public bool enableColorAssessment = true;
            public bool enableShapeTutorial = true;
            public bool enableShapePractice = true;
            public bool enableShapeRemedial = true;
            public bool enableShapeAssessment = true;
            public bool usingRemedial = true;

    }

          public class EFMatRuleSwitchTaskViewConfig : ITaskViewConfig
    {
    }

    public class EFMatRuleSwitchTaskViewElements : EFMatCongruencyTaskViewElements
        {


        }

    public class EFMatRuleSwitchTaskView : EFMatCongruencyTaskView
    {
    }

    /// <summary>
    /// currentProblem and previousProblem track the problem type, shape and colour of the latest
    /// two evaluated trials. previousProblem starts as all MAX values, standing for no earlier
    /// trial, and only trials after the first shift current into previous.
    /// </summary>
    public class EFMatRuleSwitchTask : EFMatCongruencyTask
    {
        (EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor) currentProblem;
        (EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor) previousProblem = (EFMatCongruencyDatasetItem.ProblemType.MAX, EFMatCongruencyDatasetItem.StimShape.MAX, EFMatCongruencyDatasetItem.StimColor.MAX);

        protected EFMatRuleSwitchTaskConfig _taskConfig => Config as EFMatRuleSwitchTaskConfig;
        protected int practiceWrongAnswers = 0;
        ////////////overrides
        protected override void DoPretrial(ITaskTrial trial)
        {
            // Delays PretrialDone by the timing config's itiTime instead of calling it at once.
            CoroutineUtility.RunFunctionAfterTime((_taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig).itiTime, () => PretrialDone(trial));
        }

        /// <summary>
        /// Writes the dataset's PreTaskTime into the timing config, and the view config holds that
        /// same timing config object. As a result, the view and EvaluateTrial both use the dataset
        /// value: a PreTaskTime of 0.75 gives preTaskTime 0.75f and later 750 ms in
        /// presentationTime.
        /// </summary>
        protected override EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
        {
            Debug.Log("[EFMatRuleSwitchTask] NextStimulusViewConfig\n");
            EFMatRuleSwitchItemConfigurator itemConfigurator = _itemConfigurator as EFMatRuleSwitchItemConfigurator;
            EFMatRuleSwitchDataset rsDataset = _taskConfig.dataset as EFMatRuleSwitchDataset;
            ((EFMatRuleSwitchTimingConfig)_taskConfig.TimingConfig).preTaskTime = (float)rsDataset.PreTaskTime;

            return new EFMatRuleSwitchStimulusViewConfig()
            {
                ruleSwitchTimingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig,
                stimulusSet = _taskConfig.stimulusSet,
                stimConfig = itemConfigurator.Stim
            };
        }

        /// <summary>
        /// Performs the same PreTaskTime write as NextStimulusViewConfig and takes the two response
        /// configs from the item configurator's ResponseA and ResponseB.
        /// </summary>
        protected override EFMatCongruencyResponseViewConfig NextResponseViewConfig()
        {
            EFMatRuleSwitchItemConfigurator itemConfigurator = _itemConfigurator as EFMatRuleSwitchItemConfigurator;
            EFMatRuleSwitchDataset rsDataset = _taskConfig.dataset as EFMatRuleSwitchDataset;
            ((EFMatRuleSwitchTimingConfig)_taskConfig.TimingConfig).preTaskTime = (float)rsDataset.PreTaskTime;


            return new EFMatRuleSwitchResponseViewConfig()
            {
                timingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig,
                stimulusSet = _taskConfig.stimulusSet,
                responseAConfig = itemConfigurator.ResponseA,
                responseBConfig = itemConfigurator.ResponseB
            };
        }

        /// <summary>
        /// Takes the selected index from the response output and correctness from the evaluated
        /// result; isPractice is always false in this task.
        /// </summary>
        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            Debug.Log("[EFMatRuleSwitchTask] CreateTrialFeedbackProperties\n");

            var result = ResponseOutput(trialOutput);
            var behaviorResult = trialResult as GeneralTaskTrialResult;

            return new EFMatRuleSwitchFeedbackProperties()
            {
                timingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig,
                duration = 0, //This makes timing elements build with calculation of fastest trial time
                selectedIndex = result.SelectedInt,
                isCorrect = behaviorResult.isCorrect,
                isPractice = false
            };
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            EFMatRuleSwitchItemConfigurator itemConfigurator = _itemConfigurator as EFMatRuleSwitchItemConfigurator;

            itemConfigurator.Trial();

            ResponseOutput(trialOutput);

            EFMatRuleSwitchResponderOutput responderOutput = ResponderOutput(trialOutput) as EFMatRuleSwitchResponderOutput;



            //ONLY applied down here after presenting first trial..
            if (itemConfigurator.trialIndex > 0)
            {
                //set previous problem then set current problem
                previousProblem = currentProblem;
                // Records the current trial's problem type, shape and colour; the else branch does
                // the same on trial 0 without touching previousProblem.
                currentProblem = (itemConfigurator.Trial().problemType, itemConfigurator.Trial().stimShape, itemConfigurator.Trial().stimColor);
            }
            //make sure that we tracked whatever the current problem is on each each;
            else
                currentProblem = (itemConfigurator.Trial().problemType, itemConfigurator.Trial().stimShape, itemConfigurator.Trial().stimColor);
                

            (EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor) response = responderOutput.timedOut
            ? (EFMatCongruencyDatasetItem.ProblemType.MAX, EFMatCongruencyDatasetItem.StimShape.MAX, EFMatCongruencyDatasetItem.StimColor.MAX)
            : responderOutput.tappedIndex == 0 ? (itemConfigurator.Trial().problemType, EFMatCongruencyDatasetItem.StimShape.Square, EFMatCongruencyDatasetItem.StimColor.Red)
            : (itemConfigurator.Trial().problemType, EFMatCongruencyDatasetItem.StimShape.Circle, EFMatCongruencyDatasetItem.StimColor.Blue);

            // The response is MAX in all parts on a timeout, Square and Red for tapped index 0,
            // and Circle and Blue for any other index. It always carries the trial's own problem
            // type, so only the shape and colour reflect the tap.
            EFMatRuleSwitchTimingConfig tConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig;

            // isCorrect is false on a timeout without calling IsCorrect. isSwitchTrial compares
            // only problem types: trial 0 is never a switch, problem types A then B count as a
            // switch, and A then A with a different shape or colour does not. With preTaskTime
            // 0.5, presentationTime is EFMatNonITIPresentationTime plus 500 ms.
            return new EFMatRuleSwitchTaskTrialResult()
            {
                presentationTime = EFMatNonITIPresentationTime + tConfig.preTaskTime * 1000, //ms
                responseTime = responderOutput.timedOut ? -1 : responderOutput.responseTime,    //ms,
                isCorrect = !responderOutput.timedOut && itemConfigurator.IsCorrect(response),
                isSwitchTrial = itemConfigurator.trialIndex != 0 && !(previousProblem.Item1 == currentProblem.Item1),
                timedOut = responderOutput.timedOut,
                response = response
            };
        }


        /// <summary>
        /// Names both loggers "RuleSwitch" and sets their start time. When the config or its
        /// LoggingMeta is null, it returns before stage info and script context are assigned.
        /// </summary>
        protected override void SetupLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).startTime = OldEFMatPresentationTime;
            ((EFMatTrialLogger)TrialLogger).logName = "RuleSwitch";

            ((EFMatSummaryLogger)TaskSummaryLogger).startTime = OldEFMatPresentationTime;
            ((EFMatSummaryLogger)TaskSummaryLogger).logName = "RuleSwitch";

            var meta = _taskConfig?.LoggingMeta;

            if (meta == null)
            {
                return;
            }

            ((EFMatTrialLogger)TrialLogger).serializedStageInfo = meta.serializedBatteryStageInfo;
            ((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = meta.serializedScriptingContext;
        }

        /// <summary>
        /// Hands the trial logger the item configurator before adding this trial's result and
        /// output.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            (TrialLogger as EFMatRuleSwitchTrialLogger).SetItemConfig(_itemConfigurator as EFMatRuleSwitchItemConfigurator);
            ((EFMatTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// Passes the current dataset item to the accumulator before adding the result, in the same
        /// order as the trial logger.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            (TaskAccumulator as EFMatRuleSwitchAccumulator).SetTrialData(_itemConfigurator.Trial());
            ((EFMatAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// The summary is finalized from the accumulator's Output, so every trial must have gone
        /// through AddResultsToAccumulator before this runs.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
            ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMatAccumulator)TaskAccumulator).Output());
        }
    }
}
