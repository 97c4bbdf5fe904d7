/*
 * Builds and runs a number-line placement activity in which a whole number or fraction is placed
 * on a line, then scored, accumulated and logged. The controller creates its task set from a
 * controller config. The data source turns number sets into shuffled datasets keyed by name, and
 * the item configurator copies one dataset trial into a reusable stimulus config for each trial
 * index. Per-trial results flow into an accumulator, a trial logger and a summary logger, while a
 * tutorial builder wires a mock-trial intro into the shared task pattern. Datasets must exist
 * before an item configurator reads them, and the loggers need their configurators set before
 * results arrive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using RALNOFEN.Extensions;

namespace EFMatNumberLine
{
    #region - TaskBuilder

    /// <summary>
    /// Tutorial variant of the task builder: it reuses the base builder, swaps in tutorial stimulus
    /// and response views, and replaces the regular trial intro with a mock-trial intro.
    /// </summary>
    public class EFMatNumberLineTutorialTaskBuilder : EFMatNumberLineBaseTaskBuilder
    {
        /// <summary>
        /// Layers the tutorial's task config, a simple sequence algorithm and a view config onto
        /// the base builder; the locals only name the literal arguments passed to the base helpers.
        /// </summary>
        protected override TaskPattern.GeneralTaskBuilder BaseBuilder()
        {
            TaskPattern.GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetTaskConfig(_taskConfig);
            int algorithmType = 0;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(algorithmType));
            bool includeTrialIntro = false;
            builder.SetTaskViewConfig(UseTaskViewConfig(includeTrialIntro));
            return builder;
        }

        protected override TaskPattern.GeneralTask UseTask()
        {
            return new EFMatNumberLineTutorialTask();
        }

        /// <summary>
        /// No task view is supplied for the tutorial, and no responder below; only the stimulus and
        /// response views are created.
        /// </summary>
        protected override TaskPattern.GeneralTaskView UseTaskView()
        {
            return null;
        }

        protected override TaskPattern.GeneralTaskView UseStimulusView()
        {
            return new EFMat.EFMatTutorialStimulusView();
        }

        protected override TaskPattern.GeneralTaskResponseView UseResponseView()
        {
            return new EFMat.EFMatTutorialResponseView();
        }

        protected override TaskPattern.GeneralTaskResponder UseResponder()
        {
            return null;
        }

        /// <summary>
        /// Tutorial view elements serve as the task view elements, while stimulus and response
        /// elements come from the regular task's elements, so the tutorial draws on the same scene
        /// objects as the real task.
        /// </summary>
        protected override TaskPattern.ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.tutorialViewElements;
        }

        protected override TaskPattern.ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        protected override TaskPattern.ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.taskViewElements.responseViewElements;
        }

        protected override TaskPattern.ITaskActivity UseTaskIntro()
        {
            return new EFMat.MockTrialActivityIntro();
        }

        /// <summary>
        /// The intro shows an info panel that does not auto-continue and starts without waiting for
        /// a click, with zero auto-play delay. It then runs a mock trial whose provider is given
        /// the mock-trial view elements.
        /// </summary>
        protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig()
        {
            return new EFMat.MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMat.EFMatInfoViewConfig
                {
                    title = "Drag the number to its spot on the line.",
                    body = "I'll show you.",
                    buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialTutorialViewElements,
                mockTrialProvider = new EFMatNumberLineMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements),
                activityProvider = new EFMatNumberLineMockTrialActivityProvider()
            };
        }

        protected override TaskPattern.ITaskView UseTaskIntroView()
        {
            return new EFMat.MockTrialActivityIntroView();
        }

        protected override TaskPattern.ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }
    }

    #endregion

    #region - Controller

    /// <summary>
    /// Controller that runs the number-line task set itself; it builds the tasks from its config
    /// and, when they finish, either hands completion to a router or ends the controller.
    /// </summary>
    public class EFMatNumberLineTaskController : EFMat.EFMatGeneralTaskController
    {
        /// <summary>
        /// Both properties cast with as, so they are null when the base holds another config or
        /// task type, and the members below would then throw.
        /// </summary>
        protected EFMatNumberLineTaskControllerConfig _config => Config as EFMatNumberLineTaskControllerConfig;
        protected EFMatNumberLineTasks _tasks => Tasks as EFMatNumberLineTasks;

        protected override bool IsTaskRunner()
        {
            return true;
        }

        /// <summary>
        /// Completion of the whole set goes through the same path as a single task, with no task
        /// passed.
        /// </summary>
        protected override void AllTasksDone()
        {
            Debug.Log("[EFMatNumberLineTaskController] AllTasksDone\n");
            TaskDone(null);
        }

        protected override void TaskDone(TaskPattern.ITask task)
        {
            Debug.Log($"[EFMatNumberLineTaskController] TaskDone - task: {task}\n");
            // When a router handles completion, the result is routed through it; otherwise
            // ControllerDone ends this controller directly.
            if (RouterHandlesTaskDone())
            {
                RoutedTaskDone(false);
            }
            else
            {
                ControllerDone();
            }
        }

        /// <summary>
        /// Tasks must be assigned before BuildTasks is called on them; CreateTasks is virtual so a
        /// subclass can supply another task set.
        /// </summary>
        protected override void BuildTasks()
        {
            Debug.Log("[EFMatNumberLineTaskController] BuildTasks\n");
            Tasks = CreateTasks();
            Tasks.BuildTasks();
        }

        /// <summary>
        /// Requires Config to be an EFMatNumberLineTaskControllerConfig; with another type _config
        /// is null and reading its fields throws.
        /// </summary>
        protected virtual EFMatNumberLineTasks CreateTasks()
        {
            Debug.Log("[EFMatNumberLineTaskController] CreateTasks\n");
            return new EFMatNumberLineTasks
            {
                TaskConfig = _config.taskConfig,
                ViewElements = _config.viewElements,
            };
        }
    }

    /// <summary>
    /// Plain holder for the view elements and task config that the controller passes on to its task
    /// set.
    /// </summary>
    public class EFMatNumberLineTaskControllerConfig : TaskPattern.ITaskControllerConfig
    {
        public EFMatNumberLineTaskControllerViewElements viewElements;
        public EFMatNumberLineTaskConfig taskConfig;
    }

    #endregion

    #region - View

    public class EFMatNumberLineTaskControllerView : TaskPattern.GeneralTaskView
    {
        EFMatNumberLineTaskControllerViewElements _elements => Elements as EFMatNumberLineTaskControllerViewElements;
    }

    #endregion

    #region - ViewElements

    /// <summary>
    /// Scene component collecting the view-element references the number-line screens use,
    /// including the stimulus sets a data source can search by key.
    /// </summary>
    public class EFMatNumberLineTaskControllerViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
    {
        public Transform container;
        public EFMat.EFMatPropsViewElements propsViewElements;
        public EFMatNumberLineTaskViewElements taskViewElements;

        public EFMat.EFmatTaskIntroViewElements introViewElements;

        public EFMat.EFMatTutorialViewElements tutorialViewElements;
        public EFMat.EFMatTroActivityViewElements splashViewElements;

        public EFMat.EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        public EFMat.MockTrialActivityViewElements mockTrialIntroViewElements;
        public EFMat.EFMatMockTrialViewElements mockTrialViewElements;
        public EFMat.MockTrialActivityViewElements mockTrialSplashViewElements;
        public EFMat.MockTrialActivityViewElements mockTrialTutorialViewElements;

        public List<EFMatNumberLineStimulusSet> stimulusSets;
    }

    #endregion

    #region - Data

    /// <summary>
    /// One shuffled run of trials built from a number set; Count, NumberSet and NumberSetLabel are
    /// fixed by CreateTrials and read later by item configurators.
    /// </summary>
    public class EFMatNumberLineDataset
    {
        #region - Properties

        public int Count { get; protected set; }
        public List<EFMatNumberLineDatasetItem> Trials { get; protected set; }
        public IEFMatNumberLineNumberSet NumberSet { get; protected set; }
        public EFMatNumberLineDatasetItem.NumberSetLabel NumberSetLabel { get; protected set; }

        #endregion

        #region - Creation

        /// <summary>
        /// Returns itself so a dataset can be created and filled in one expression. Shuffle is
        /// called on the number set's own list, so that list's order after the call becomes the
        /// trial order. An empty set yields zero trials, and a label CreateItem does not handle
        /// yields null entries.
        /// </summary>
        public EFMatNumberLineDataset CreateTrials(IEFMatNumberLineNumberSet numberSet, EFMatNumberLineDatasetItem.NumberSetLabel numberSetLabel)
        {
            NumberSet = numberSet;
            NumberSetLabel = numberSetLabel;
            Trials = new List<EFMatNumberLineDatasetItem>();

            numberSet.StimulusSet.Shuffle();
            for (int i = 0; i < numberSet.StimulusSet.Count; i++)
            {
                Trials.Add(CreateItem(numberSet.StimulusSet[i], numberSet, numberSetLabel));
            }
            Count = Trials.Count;
            return this;
        }

        /// <summary>
        /// WholeNumbers goes to the whole-number parser; all four fraction labels share one parser;
        /// any other value, including MAX, returns null.
        /// </summary>
        private EFMatNumberLineDatasetItem CreateItem(string numberString, IEFMatNumberLineNumberSet numberSet, EFMatNumberLineDatasetItem.NumberSetLabel numberSetLabel)
        {
            if (numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers)
            {
                return CreateWholeItem(numberString, numberSet, numberSetLabel);
            }
            else if (numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.Fractions)
            {
                return CreateFractionItem(numberString, numberSet, numberSetLabel);
            }
            else if (numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.Fractions1)
            {
                return CreateFractionItem(numberString, numberSet, numberSetLabel);
            }
            else if (numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.Fractions2)
            {
                return CreateFractionItem(numberString, numberSet, numberSetLabel);
            }
            else if (numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.Fractions3)
            {
                return CreateFractionItem(numberString, numberSet, numberSetLabel);
            }
            return null;
        }

        /// <summary>
        /// Position is the number's share of the line span. Example: 250 on a 0 to 1000 line gives
        /// (250 - 0) / (1000 - 0) = 0.25. A span of zero would make this a float division by zero.
        /// </summary>
        private EFMatNumberLineDatasetItem CreateWholeItem(string numberString, IEFMatNumberLineNumberSet numberSet, EFMatNumberLineDatasetItem.NumberSetLabel numberSetLabel)
        {
            int number = IntFromNumString(numberString);
            // Both operands are cast to float before dividing so the ratio is not truncated to 0
            // or 1 by integer division.
            float percent = (float)(number - numberSet.MinNumberlineValue) / (float)(numberSet.MaxNumberlineValue - numberSet.MinNumberlineValue);
            return new EFMatNumberLineDatasetItem
            {
                numeratorString = numberString,
                numerator = number,
                denominator = 0,
                percent = percent,
                numberSetLabel = EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers,

            };
        }

        /// <summary>
        /// Expects text of the form "numerator/denominator"; a string without a slash leaves
        /// strings[1] out of range. Example: "3/4" gives numerator 3, denominator 4 and percent
        /// 0.75, while a zero denominator gives percent 0 instead of dividing. The item's label is
        /// set to Fractions1 whatever label is passed in; the dataset keeps the passed label.
        /// </summary>
        private EFMatNumberLineDatasetItem CreateFractionItem(string numberString, IEFMatNumberLineNumberSet numberSet, EFMatNumberLineDatasetItem.NumberSetLabel numberSetLabel)
        {
            string[] strings = numberString.Split('/');
            int numerator = IntFromNumString(strings[0]);
            int denominator = IntFromNumString(strings[1]);
            float percent = denominator != 0 ? (float)numerator / (float)denominator : 0;
            return new EFMatNumberLineDatasetItem
            {
                numeratorString = strings[0],
                numerator = numerator,
                denominatorString = strings[1],
                denominator = denominator,
                percent = percent,
                numberSetLabel = EFMatNumberLineDatasetItem.NumberSetLabel.Fractions1

            };
        }

        /// <summary>
        /// Logs an error and returns -1 when the text is not an integer, so a bad entry still
        /// yields an item instead of stopping dataset creation; only FormatException is caught.
        /// </summary>
        private int IntFromNumString(string numString)
        {
            int value = -1;
            try
            {
                value = Int32.Parse(numString);
            }
            catch (FormatException)
            {
                Debug.LogError($"[EFMatNumberLineDataset] Can not parse numString: {numString}\n");
            }

            return value;
        }

        #endregion
    }

    /// <summary>
    /// One trial's target: the original strings, the parsed integers and the target position as a
    /// fraction. Whole-number items leave denominatorString null and denominator 0.
    /// </summary>
    public class EFMatNumberLineDatasetItem
    {
        public NumberSetLabel numberSetLabel;
        public string numeratorString;
        public int numerator;
        public string denominatorString;
        public int denominator;
        public float percent;

        /// <summary>
        /// MAX has no number set: CreateItem returns null for it, and the task-only path falls back
        /// to whole numbers.
        /// </summary>
        public enum NumberSetLabel
        {
            WholeNumbers,
            Fractions,
            Fractions1,
            Fractions2,
            Fractions3,
            MAX
        }
    }

    /// <summary>
    /// Builds every named dataset when configured and serves them by key; stimulus sets assigned
    /// from outside are searched separately by key.
    /// </summary>
    public class EFMatNumberLineDataSource : TaskPattern.ITaskDataSource
    {
        public List<EFMatNumberLineStimulusSet> StimulusSets { get; set; }

        EFMatNumberLineDataSourceConfig _config;
        Dictionary<string, EFMatNumberLineDataset> _datasets;

        #region - Interface: ITaskDataSource

        /// <summary>
        /// The config is cast with as and read at once in CreateDataSets, so a config of another
        /// type throws there.
        /// </summary>
        public void Configure(TaskPattern.ITaskDataSourceConfig config)
        {
            _config = config as EFMatNumberLineDataSourceConfig;
            CreateDataSets();
        }

        #endregion

        #region - DataSets

        /// <summary>
        /// Starts from a new dictionary on each call, so reconfiguring replaces all datasets. In
        /// task-only mode a single "taskOnly" dataset is built from the configured label. Otherwise
        /// fifteen datasets are built: a practice, a remedial and an assessment set for whole
        /// numbers and for each of the four fraction groups.
        /// </summary>
        protected virtual void CreateDataSets()
        {
            _datasets = new Dictionary<string, EFMatNumberLineDataset>();

            if (_config.taskOnly)
            {
                AddTaskOnlyTask();
                return;
            }

            //Does not use fractions method to add number items because they don't have a denominator
            AddWholeNumbersPractice();
            AddWholeNumbersRemedial();
            AddWholeNumbers();

            AddFractionsPractice();
            AddFractionsRemedial();
            AddFractionsAssessment();

            AddFractionsPractice1();
            AddFractionsRemedial1();
            AddFractionsAssessment1();

            AddFractionsPractice2();
            AddFractionsRemedial2();
            AddFractionsAssessment2();

            AddFractionsPractice3();
            AddFractionsRemedial3();
            AddFractionsAssessment3();


        }

        /// <summary>
        /// Chooses the assessment number set for the configured label; MAX or any unlisted value
        /// falls back to whole numbers, with a log message.
        /// </summary>
        private void AddTaskOnlyTask()
        {
            switch (_config.numberSetLabel)
            {
                case EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers:
                    AddDataset("taskOnly", new EFMatNumberLineNumberSetWholeNumbers(), EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers);
                    break;
                case EFMatNumberLineDatasetItem.NumberSetLabel.Fractions:
                    AddDataset("taskOnly", new EFMatNumberLineNumberSetFractions(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions);
                    break;
                case EFMatNumberLineDatasetItem.NumberSetLabel.Fractions1:
                    AddDataset("taskOnly", new EFMatNumberLineNumberSetFractions1(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions1);
                    break;
                case EFMatNumberLineDatasetItem.NumberSetLabel.Fractions2:
                    AddDataset("taskOnly", new EFMatNumberLineNumberSetFractions2(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions2);
                    break;
                case EFMatNumberLineDatasetItem.NumberSetLabel.Fractions3:
                    AddDataset("taskOnly", new EFMatNumberLineNumberSetFractions3(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions3);
                    break;
                default:
                    UnityEngine.Debug.Log("[EFMatMagnitudeDataSource] - Could not select a stimType, choosing whole numbers as default.");
                    AddDataset("taskOnly", new EFMatNumberLineNumberSetWholeNumbers(), EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers);
                    break;

            }

        }

        private void AddWholeNumbersPractice()
        {
            AddDataset("Practice_WholeNumbers", new EFMatNumberLineNumberSetPracticeWholeNumbers(), EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers);
        }

        /// <summary>
        /// Built from the same number-set class as the practice dataset, but as a separate instance
        /// under its own key.
        /// </summary>
        private void AddWholeNumbersRemedial()
        {
            AddDataset("Remedial_WholeNumbers", new EFMatNumberLineNumberSetPracticeWholeNumbers(), EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers);
        }

        private void AddWholeNumbers()
        {
            AddDataset("WholeNumbers", new EFMatNumberLineNumberSetWholeNumbers(), EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers);
        }

        private void AddFractionsPractice()
        {
            AddDataset("Practice_Fractions", new EFMatNumberLineNumberSetPracticeFractions(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions);
        }

        private void AddFractionsRemedial()
        {
            AddDataset("Remedial_Fractions", new EFMatNumberLineNumberSetPracticeFractions(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions);
        }

        private void AddFractionsAssessment()
        {
            AddDataset("Fractions", new EFMatNumberLineNumberSetFractions(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions);
        }

        private void AddFractionsPractice1()
        {
            AddDataset("Practice_Fractions1", new EFMatNumberLineNumberSetPracticeFractions1(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions1);
        }

        private void AddFractionsRemedial1()
        {
            AddDataset("Remedial_Fractions1", new EFMatNumberLineNumberSetPracticeFractions1(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions1);
        }

        private void AddFractionsAssessment1()
        {
            AddDataset("Fractions1", new EFMatNumberLineNumberSetFractions1(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions1);
        }

        private void AddFractionsPractice2()
        {
            AddDataset("Practice_Fractions2", new EFMatNumberLineNumberSetPracticeFractions2(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions2);
        }

        private void AddFractionsRemedial2()
        {
            AddDataset("Remedial_Fractions2", new EFMatNumberLineNumberSetPracticeFractions2(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions2);
        }

        private void AddFractionsAssessment2()
        {
            AddDataset("Fractions2", new EFMatNumberLineNumberSetFractions2(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions2);
        }

        private void AddFractionsPractice3()
        {
            AddDataset("Practice_Fractions3", new EFMatNumberLineNumberSetPracticeFractions3(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions3);
        }

        private void AddFractionsRemedial3()
        {
            AddDataset("Remedial_Fractions3", new EFMatNumberLineNumberSetPracticeFractions3(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions3);
        }

        private void AddFractionsAssessment3()
        {
            AddDataset("Fractions3", new EFMatNumberLineNumberSetFractions3(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions3);
        }

        /// <summary>
        /// Unknown keys log an error and return null, so callers must check the result.
        /// </summary>
        public virtual EFMatNumberLineDataset DatasetWithKey(string key)
        {
            if (!_datasets.ContainsKey(key))
            {
                Debug.LogError($"[EFMatNumberLineDataSource] DatasetWithKey - ERROR: invalid key: {key}\n");
                return null;
            }
            return _datasets[key];
        }

        /// <summary>
        /// Linear search that returns the first set whose key matches, or null when none matches or
        /// no sets were assigned.
        /// </summary>
        public virtual EFMatNumberLineStimulusSet StimulusSetWithKey(string key)
        {
            if (StimulusSets == null)
            {
                return null;
            }
            EFMatNumberLineStimulusSet set = null;
            for (int i = 0; i < StimulusSets.Count; i++)
            {
                if (StimulusSets[i].key == key)
                {
                    set = StimulusSets[i];
                    break;
                }
            }

            return set;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each key used in CreateDataSets must be
        /// unique; the dataset is built and shuffled at this point.
        /// </summary>
        private void AddDataset(string key, IEFMatNumberLineNumberSet stimulusSet, EFMatNumberLineDatasetItem.NumberSetLabel numberSetLabel)
        {
            _datasets.Add(key, new EFMatNumberLineDataset().CreateTrials(stimulusSet, numberSetLabel));
        }

        #endregion
    }
    #endregion

    #region - DataSourceConfig

    /// <summary>
    /// taskOnly switches the data source to a single dataset chosen by numberSetLabel; the three
    /// enable flags default to true.
    /// </summary>
    public class EFMatNumberLineDataSourceConfig : TaskPattern.ITaskDataSourceConfig
    {
        public bool taskOnly;
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;
        public EFMatNumberLineDatasetItem.NumberSetLabel numberSetLabel;
        
    }

    #endregion

    #region - Item Config

    /// <summary>
    /// Per-trial stimulus handed to views: the target values plus the line's bounds and the
    /// dataset's label.
    /// </summary>
    public class EFMatNumberLineItemConfig
    {
        public string numeratorString, denominatorString;
        public int numerator, denominator; //The actual barebones values
        public float percent;
        public int numberLineMin, numberLineMax;
        public EFMatNumberLineDatasetItem.NumberSetLabel numberSetLabel;
    }

    #endregion

    #region - FeedbackProperties

    /// <summary>
    /// Feedback data for one trial: correctness, the timeout flag, selected and target positions
    /// and progress, together with the timing config.
    /// </summary>
    public class EFMatNumberLineFeedbackProperties : TaskPattern.ITaskTrialFeedbackProperties
    {
        public EFMatNumberlineTimingConfig timingConfig;
        public bool isCorrect, isTimeout;
        public float selectedPercent, targetPercent, progress;
    }

    #endregion


    #region - ItemConfigurator

    /// <summary>
    /// Per-trial configurator. After Configure, the caller sets trialIndex and calls
    /// UpdateConfiguration, which refreshes Stim from that dataset trial. Stim is created once and
    /// overwritten on every trial, so anything holding it sees the current trial.
    /// </summary>
    public class EFMatNumberLineItemConfigurator : TaskPattern.ITaskItemConfigurator
    {
        public EFMatNumberLineItemConfiguratorConfig Config;
        public int trialIndex;          // trial order within dataset
        public EFMatNumberLineItemConfig Stim { get; protected set; }

        protected EFMatNumberLineDatasetItem _trial;

        #region - Interface: ITaskItemConfigurator

        public virtual TaskPattern.ITaskItemConfigurator Configure(TaskPattern.ITaskItemConfiguratorConfig config)
        {
            Config = config as EFMatNumberLineItemConfiguratorConfig;
            CreateConfigs();
            return this;
        }

        #endregion

        protected virtual void CreateConfigs()
        {
            // ??= keeps an existing Stim, so calling Configure again reuses the same object.
            Stim ??= new EFMatNumberLineItemConfig();
        }

        /// <summary>
        /// Order matters: SetStim reads _trial, which SetTrial must assign first.
        /// </summary>
        public virtual void UpdateConfiguration()
        {
            SetTrial(trialIndex);
            SetStim();
            SetResponses();
        }

        public EFMatNumberLineDatasetItem Trial()
        {
            return _trial;
        }
        #region - Protected Methods

        /// <summary>
        /// Config.dataset must be set, and trialIndex must lie between 0 and Trials.Count - 1, or
        /// List indexing throws.
        /// </summary>
        protected virtual void SetTrial(int trialIndex)
        {
            EFMatNumberLineDataset dataset = Config.dataset;
            _trial = dataset.Trials[trialIndex];
        }

        /// <summary>
        /// Bounds and label come from the dataset, not the item, so Stim carries the label passed
        /// to CreateTrials even where the item's own label differs.
        /// </summary>
        protected virtual void SetStim()
        {
            Stim.numeratorString = _trial.numeratorString;
            Stim.numerator = _trial.numerator;
            Stim.denominatorString = _trial.denominatorString;
            Stim.denominator = _trial.denominator;
            Stim.percent = _trial.percent;

            Stim.numberLineMin = Config.dataset.NumberSet.MinNumberlineValue;
            Stim.numberLineMax = Config.dataset.NumberSet.MaxNumberlineValue;

            Stim.numberSetLabel = Config.dataset.NumberSetLabel;
        }

        /// <summary>
        /// Empty hook for subclasses; no response data is prepared here.
        /// </summary>
        protected virtual void SetResponses()
        {
        }

        #endregion
    }

    public class EFMatNumberLineItemConfiguratorConfig : TaskPattern.ITaskItemConfiguratorConfig
    {
        public EFMatNumberLineDataset dataset;
    }

    #endregion


    #region - Accumulator

    /// <summary>
    /// Sums results across trials and turns them into averages when Output is read; timed-out
    /// trials count only as no response.
    /// </summary>
    public class EFMatNumberLineAccumulator : EFMat.EFMatAccumulator
    {
        private EFMatNumberLineTaskConfig _taskConfig;

        /// <summary>
        /// Running sums of per-trial absolute error and answer difference over answered trials;
        /// Output divides them in place.
        /// </summary>
        double totalAbsoluteError;
        double totalAverageDifference;

        #region - Convenience

        EFMatNumberLineAccumulatorOutput _output => AccumulatorOutput as EFMatNumberLineAccumulatorOutput;

        #endregion

        #region - Public Methods

        /// <summary>
        /// Creates the output object lazily on the first result, so _output is non-null from then
        /// on.
        /// </summary>
        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            if (AccumulatorOutput == null)
            {
                AccumulatorOutput = CreateOutputObject();
            }

            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            EFMatNumberLineTaskTrialResult result = taskTrialResult as EFMatNumberLineTaskTrialResult;

            _output.totalTrials++;
            // Each ternary both adds and assigns through +=, so a timed-out trial leaves the sum
            // unchanged and any other trial adds its error.
            totalAbsoluteError = (result.timeOut) ? totalAbsoluteError + 0 : totalAbsoluteError += result.percentageAbsoluteError;
            totalAverageDifference = (result.timeOut) ? totalAverageDifference + 0 : totalAverageDifference += result.stimAndAnswerDifference;
            // Timed-out trials change neither the correct nor the incorrect count; every other
            // trial raises exactly one of them.
            _output.totalCorrect = (result.timeOut) ? _output.totalCorrect : (result.isCorrect) ? _output.totalCorrect + 1 : _output.totalCorrect;
            _output.totalIncorrect = (result.timeOut) ? _output.totalIncorrect : (!result.isCorrect) ? _output.totalIncorrect + 1 : _output.totalIncorrect;
            _output.totalNoResponse = (result.timeOut) ? _output.totalNoResponse + 1 : _output.totalNoResponse;

        }

        protected override EFMat.EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatNumberLineAccumulatorOutput();
        }

        /// <summary>
        /// SetTaskConfig must have been called, and at least one result added, before this runs.
        /// Bounds are 0 to 1000 for whole numbers and 0 to 1 otherwise. Averages divide by answered
        /// trials: 5 trials with 1 timeout and a summed error of 0.4 give 0.4 / (5 - 1) = 0.1, and
        /// a zero sum gives 0.
        /// </summary>
        public override TaskPattern.ITaskAccumulatorOutput Output()
        {
            _output.numberSetLabel = _taskConfig.numberSetLabel;
            if (_taskConfig.numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers)
            {
                _output.minValueLog = 0;
                _output.maxValueLog = 1000;
            }
            else
            {
                _output.minValueLog = 0;
                _output.maxValueLog = 1;
            }
            _output.valueRange = _output.maxValueLog - _output.minValueLog;
            // /= stores the average back into the sum field as well as into the output.
            _output.averageAbsoluteError = (totalAbsoluteError != 0) ? totalAbsoluteError /= _output.totalTrials - _output.totalNoResponse : 0;
            _output.averageDifference = (totalAverageDifference != 0) ? totalAverageDifference /= _output.totalTrials - _output.totalNoResponse : 0;

            return _output;
        }

        public void SetTaskConfig(EFMatNumberLineTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }

        #endregion
    }

    /// <summary>
    /// Totals and averages produced by the accumulator and written out by the summary logger.
    /// </summary>
    public class EFMatNumberLineAccumulatorOutput : EFMat.EFMatAccumulatorOutput
    {
        public EFMatNumberLineDatasetItem.NumberSetLabel numberSetLabel;
        public int totalCorrect, totalIncorrect, totalNoResponse, totalTrials;
        public double minValueLog, maxValueLog, valueRange, averageAbsoluteError, averageDifference;
    }
    #endregion

    #region - SummaryLogger
    /// <summary>
    /// Writes one summary JSON entry to the battery log from the accumulated output, adding the
    /// current epoch time as the end time.
    /// </summary>
    public class EFMatNumberLineSummaryLogger : EFMat.EFMatSummaryLogger
    {
        public override void Finalize(TaskPattern.ITaskAccumulatorOutput accumulatorOutput)
        {
            // The as cast yields null for another output type, and the field reads below would
            // then throw.
            EFMatNumberLineAccumulatorOutput o = accumulatorOutput as EFMatNumberLineAccumulatorOutput;

            var batteryLog = LogManager.GetBatteryLog();

            batteryLog.LogJsonObject(
            logName,
            startTime,
            new LightJson.JsonObject
            {
                { "Parameters", serializedScriptContext },
                { "NumberSet", o.numberSetLabel.ToString() },
                { "MinValue", o.minValueLog },                { "MaxValue", o.maxValueLog},
                { "ValueRange", o.valueRange },               { "TotalTrials", o.totalTrials },
                { "NumCorrect", o.totalCorrect },             { "NumIncorrect", o.totalIncorrect },
                { "NoResponse", o.totalNoResponse },          { "AverageAbsoluteError", o.averageAbsoluteError },
                { "AverageDifference",  o.averageDifference }, { "StartTime", startTime },
                { "EndTime", RALNOFEN.Utility.Epoch.Time }
            });
        }

    }
    #endregion

    #region - TrialLogger
    /// <summary>
    /// Writes a start event, one JSON entry per trial and an end event to a general log.
    /// SetItemAndTaskConfigurator must be called before results arrive, since each entry reads the
    /// trial index and the stimulus strings from those configurators.
    /// </summary>
    public class EFMatNumberLineTrialLogger : EFMat.EFMatTrialLogger
    {
        private GeneralPartLog TrialLog;
        private EFMatNumberLineItemConfigurator itemConfigurator;
        private EFMatNumberLineTaskConfig taskConfigurator;

        public override void BeginTrialLogger()
        {
            string schemaMajor = "EFMatNumberLine";
            TrialLog = LogManager.CreateGeneralLog(schemaMajor, serializedStageInfo, serializedScriptContext, null);
            // Opens the log with a start event and the epoch time; AddResults calls this itself
            // when no log exists yet.
            TrialLog.LogJsonObject(new LightJson.JsonObject
            {
                { "Event", "Start" },
                { "Time", RALNOFEN.Utility.Epoch.Time }
            });
        }

        /// <summary>
        /// Response time is taken on entry, before the log may be lazily begun. Reaction time is
        /// that time minus the presentation time, or -1 on timeout. The entry reads the item
        /// configurator's current state, so it must still hold the trial that produced this result.
        /// </summary>
        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            double responseTime = RALNOFEN.Utility.Epoch.Time;

            if (TrialLog == null)
            {
                BeginTrialLogger();
            }

            EFMatNumberLineTaskTrialResult result = taskTrialResult as EFMatNumberLineTaskTrialResult;

            TrialLog.LogJsonObject(new LightJson.JsonObject
            {
                { "Event", "Trial" },
                { "TrialNumber", itemConfigurator.trialIndex },
                { "CardValue", result.targetValue },
                { "CardString", CardString(taskConfigurator.numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers, itemConfigurator.Stim.numeratorString, itemConfigurator.Stim.denominatorString) },
                { "PresentationTime", result.presentationTime },
                { "FirstClickTime", result.firstClick },
                { "FirstAnswer", result.firstAnswer },
                { "FinalAnswer", result.finalAnswer },
                { "ResponseTime", responseTime },
                { "ReactionTime", (result.timeOut) ? -1 : responseTime - result.presentationTime },
                { "DifferenceBetweenCardAndAnswer", result.stimAndAnswerDifference },
                { "PercentageAbsoluteError", result.percentageAbsoluteError },
                { "AnsweredPerfectly", result.perfectAnswer },
                { "AnsweredWithinCorrectnessThreshold",  result.isCorrect },
                { "TimedOut", result.timeOut }
            });
        }

        /// <summary>
        /// Expects a log to have been begun; TrialLog is null if neither BeginTrialLogger nor
        /// AddResults has run.
        /// </summary>
        public override void EndTrialLogger()
        {
            TrialLog.LogJsonObject(new LightJson.JsonObject
            {
                { "Event", "End" },
                { "Time", RALNOFEN.Utility.Epoch.Time }
            });
        }

        public void SetItemAndTaskConfigurator(EFMatNumberLineItemConfigurator itemConfig, EFMatNumberLineTaskConfig taskConfig)
        {

            taskConfigurator = taskConfig;
            itemConfigurator = itemConfig;
        }


        /// <summary>
        /// Whole numbers log only the numerator string; otherwise "3" and "4" become "3/4", and a
        /// null denominator would log "3/".
        /// </summary>
        private string CardString(bool isWholeNumber, string numerator, string denominator = null)
        {
            if (isWholeNumber)
            {
                return numerator;
            }
            return $"{numerator}/{denominator}";
        }
    }
    #endregion


    #region - MockTrial

    /// <summary>
    /// Supplies the number-line mock-trial view, created only once per provider.
    /// </summary>
    public class EFMatNumberLineMockTrialProvider : EFMat.MockTrialProvider
    {
        protected override void CreateView()
        {
            Debug.Log("[EFMatNumberLineMockTrialProvider] CreateView\n");
            View ??= new EFMatNumberLineMockTrialView();
        }
    }
    #endregion

    #region - MockView

    /// <summary>
    /// Mock-trial view for the number-line tutorial; its default trial is an empty override.
    /// </summary>
    public class EFMatNumberLineMockTrialView : EFMat.EFMatMockTrialView
    {
        EFMatNumberLineMockTrialViewElements _elements => Elements as EFMatNumberLineMockTrialViewElements;

        /// <summary>
        /// Presents through the base view, then shows the default trial, which draws nothing here.
        /// </summary>
        protected override bool DoPresent()
        {
            Debug.Log($"[EFMatNumberLineMockTrialView] DoPresent - {Elements}\n");
            base.DoPresent();
            ShowDefaultTrial();
            return false;
        }

        /// <summary>
        /// Without a continue button nothing is registered. RemoveListeners runs first because
        /// UnityEvent.AddListener does not ignore a listener that was already added.
        /// </summary>
        protected override void AddListeners()
        {
            if (ContinueButton == null)
            {
                return;
            }
            RemoveListeners();
            ContinueButton.onClick.AddListener(TappedContinue);
        }

        public override void ShowDefaultTrial()
        {
        }
    }
    #endregion

    #region - MockViewElements

    /// <summary>
    /// Adds a keyframe sequence reference to the shared mock-trial elements; nothing else in this
    /// code reads it.
    /// </summary>
    public class EFMatNumberLineMockTrialViewElements : EFMat.EFMatMockTrialViewElements
    {
        public ZENTANOR.TKeyframeSequence seqEighths;
    }
    #endregion
}
