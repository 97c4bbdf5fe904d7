/*
 * Assembles the comparison tasks on top of the general task builder. The base builder fixes a
 * simple sequence algorithm and the comparison task, trial, responder, view and logger classes,
 * while its subclasses pick the dataset key, task class and view elements. EFMatComparisonTasks
 * drives it: BuildTasks calls the CreateDataSource hook, then runs the assessment builder once and
 * stores the result as the only task in the list. Each data-driven builder writes the data source,
 * its dataset and the "basic" stimulus set into its task config before handing it over, and takes
 * the sequence length from the dataset's Count.
 */
using System.Linq;
using UnityEngine;
using TaskPattern;
using System.Collections.Generic;
using EFMat;

namespace EFMatComparison {
    // Config, Specs
    public class EFMatComparisonBaseTaskBuilder : EFMatTaskBuilder {

        protected EFMatComparisonTaskConfig _taskConfig => TaskConfig as EFMatComparisonTaskConfig;
        protected EFMatComparisonTaskControllerViewElements _viewElements => ViewElements as EFMatComparisonTaskControllerViewElements;
        protected EFMatComparisonDataSource _dataSource => DataSource as EFMatComparisonDataSource;

        // 1.1
        protected override GeneralTaskBuilder BaseBuilder() {
            GeneralTaskBuilder builder = base.BaseBuilder();
            // The general builder's algorithm is replaced by a simple sequence, which subclasses
            // then size through SetAlgorithmConfig.
            builder.SetAlgorithm(UseSimpleSequenceAlgorithm());
            return builder;
        }

        // 1.2.1
        protected override GeneralTask UseTask() { return new EFMatComparisonTask(); }
        protected override GeneralTaskView UseTaskView() { return new EFMatComparisonTaskView(); }
        /// <summary>
        /// Progress display is off unless a caller passes true.
        /// </summary>
        protected virtual EFMatComparisonTaskViewConfig UseTaskViewConfig(bool includeProgess = false) {
            return new EFMatComparisonTaskViewConfig {
                includeProgess = includeProgess
            };
        }
        /// <summary>
        /// These element hooks return null in the base; the subclasses return stimulus and response
        /// elements from the scene's task elements.
        /// </summary>
        protected override ITaskViewElements UseTaskViewElements() { return null; }

        // 1.2.2
        protected override GeneralTaskTrial UseTrial() { return new EFMatComparisonTaskTrial(); }
        protected override GeneralTaskView UseStimulusView() { return new EFMatComparisonStimulusView(); }
        protected override ITaskViewElements UseStimulusViewElements() { return null; }

        // 1.2.3
        protected override GeneralTaskResponder UseResponder() { return new EFMatComparisonResponder(); }
        protected override GeneralTaskResponseView UseResponseView() { return new EFMatComparisonResponseView(); }
        protected override ITaskViewElements UseResponseViewElements() { return null; }

        // 1.2.4
        protected override GeneralTaskTrialLogger UseTrialLogger() { return new GeneralTaskTrialLogger(); }
        protected override GeneralTaskSummaryLogger UseSummaryLogger() { return new GeneralTaskSummaryLogger(); }

        // 1.3
        protected override GeneralTaskAccumulator UseAccumulator() { return new GeneralTaskAccumulator(); }

        // 2
        protected virtual EFMatComparisonDataset UseDataset(EFMatComparisonDataSource dataSource) { return null; }

        // 2.3.1
        protected override ITaskItemConfigurator UseItemConfigurator() { return null; }

        // Specs
        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig() { return null; }

        /// <summary>
        /// The key is not consulted: every call gets a fresh configurator.
        /// </summary>
        protected virtual EFMatComparisonItemConfigurator ItemConfiguratorWithKey(string stimTypeKey) {
            return new EFMatComparisonItemConfigurator();
        }
        /// <summary>
        /// Wraps the chosen dataset so the item configurator can read it.
        /// </summary>
        protected virtual EFMatComparisonItemConfiguratorConfig ItemConfiguratorConfig(EFMatComparisonDataset dataset) {
            return new EFMatComparisonItemConfiguratorConfig {
                dataset = dataset
            };
        }

    }

    // Tasks
    public class EFMatComparisonTasks : IEFMatTasksBuilder {

        /// <summary>
        /// Null until BuildTasks runs; Count reports 0 in that state.
        /// </summary>
        protected List<ITask> _tasks;

        public EFMatComparisonTaskConfig TaskConfig { get; set; }
        /// <summary>
        /// Only this class and its subclasses can read the view references; outside code can only
        /// assign them.
        /// </summary>
        public EFMatComparisonTaskControllerViewElements ViewElements { protected get; set; }

        /// <summary>
        /// BuildTasks here sets only AssessmentTask; PracticeTask and RemedialTask stay null unless
        /// a subclass assigns them.
        /// </summary>
        public EFMatComparisonTask PracticeTask { get; protected set; }
        public EFMatComparisonTask RemedialTask { get; protected set; }
        public EFMatComparisonTask AssessmentTask { get; protected set; }

        public List<ITask> Tasks { get { return _tasks; } }
        public int Count { get { return _tasks != null ? _tasks.Count : 0; } }

        public EFMatComparisonDataSource DataSource { get; set; }

        // Build

        public virtual void BuildTasks() {

            Debug.Log("[EFMatComparisonTasks] BuildTasks\n");

            // A fresh list on each call, so building again drops earlier tasks.
            _tasks = new List<ITask>();

            // Runs before the builder is created, so the DataSource passed in is whatever this
            // hook set; the base hook sets nothing.
            CreateDataSource();

            AssessmentTask = new EFMatComparisonAssessmentTaskBuilder {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask() as EFMatComparisonTask;
            // The as cast above leaves null when the built task is some other type, and that null
            // is still added to the list.
            Tasks.Add(AssessmentTask);
        }

        protected EFMatComparisonTask LastTask() {
            // Needs at least one task: Linq's Last throws on an empty list, and the as cast gives
            // null for a task of another type.
            return Tasks.Last() as EFMatComparisonTask;
        }

        protected virtual void CreateDataSource() { }

        // clone

        protected virtual EFMatComparisonTaskConfig ShallowCloneConfig(EFMatComparisonTaskConfig taskConfg) {
            return EFMatCloneUtil.ShallowClone(taskConfg);
        }
    }

    // TaskBuilders
    public class EFMatComparisonAssessmentTaskBuilder : EFMatComparisonBaseTaskBuilder {

        public override ITask BuildTask() {

            // Order matters: the dataset must be on the config before the item configurator config
            // and the sequence length are taken from it, and the config goes to the builder only
            // after its fields are filled.
            GeneralTaskBuilder builder = BaseBuilder();

            _taskConfig.dataSource = _dataSource;
            // The dataset comes from the data source under the "assessment" key and must not be
            // null, since its Count is read below.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            var key = "basic";
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(key);
            builder.SetTaskConfig(_taskConfig);

            var itemKey = "";
            // ItemConfiguratorWithKey ignores its argument, so the key string has no effect here.
            builder.SetItemConfigurator(ItemConfiguratorWithKey(itemKey));

            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            // One step per dataset item: a dataset with Count 24 gives a 24-step sequence.
            var sequenceLength = _taskConfig.dataset.Count;

            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(sequenceLength));
            return builder.Build(BuilderConfig);
        }

        protected override EFMatComparisonDataset UseDataset(EFMatComparisonDataSource dataSource) {
            return dataSource.DatasetWithKey("assessment");
        }

        // View Elements

        protected override ITaskViewElements UseTaskViewElements() { return _viewElements.taskViewElements; }
        /// <summary>
        /// The assessment task shows the full task elements, and its trials and responder use the
        /// stimulus and response elements nested inside them.
        /// </summary>
        protected override ITaskViewElements UseStimulusViewElements() { 
            return _viewElements.taskViewElements.stimulusViewElements;
        }
        protected override ITaskViewElements UseResponseViewElements() { 
            return _viewElements.taskViewElements.responseViewElements;
        }
    }

    public class EFMatComparisonPracticeTaskBuilder : EFMatComparisonBaseTaskBuilder {

        /// <summary>
        /// Same steps as the assessment build, but UseDataset picks the "practice" dataset, which
        /// the remedial subclass swaps again.
        /// </summary>
        public override ITask BuildTask() {

            GeneralTaskBuilder builder = BaseBuilder();

            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            var key = "basic";
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(key);
            builder.SetTaskConfig(_taskConfig);

            var itemKey = "";
            builder.SetItemConfigurator(ItemConfiguratorWithKey(itemKey));

            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            var sequenceLength = _taskConfig.dataset.Count;

            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(sequenceLength));
            return builder.Build(BuilderConfig);
        }

        protected override EFMatComparisonDataset UseDataset(EFMatComparisonDataSource dataSource) {
            return dataSource.DatasetWithKey("practice");
        }

        // Task

        protected override GeneralTask UseTask() { return new EFMatPracticeTask(); }
        /// <summary>
        /// Practice runs as an EFMatPracticeTask with its practice view and no task view elements,
        /// while trials reuse the stimulus and response elements of the task elements.
        /// </summary>
        protected override GeneralTaskView UseTaskView() { return new EFMatTaskPracticeView(); }
        protected override ITaskViewElements UseTaskViewElements() { return null; }

        // Trial

        protected override ITaskViewElements UseStimulusViewElements() { 
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        // Responder

        protected override ITaskViewElements UseResponseViewElements() { 
            return _viewElements.taskViewElements.responseViewElements;
        }
    }

    /// <summary>
    /// Inherits the whole practice build and differs only in reading the "remedial" dataset.
    /// </summary>
    public class EFMatComparisonRemedialTaskBuilder : EFMatComparisonPracticeTaskBuilder {

        protected override EFMatComparisonDataset UseDataset(EFMatComparisonDataSource dataSource) {
            return dataSource.DatasetWithKey("remedial");
        }
    }

    public class EFMatComparisonTutorialTaskBuilder : EFMatComparisonBaseTaskBuilder {

        /// <summary>
        /// Sets no data source, dataset, stimulus set or item configurator, and runs a one-step
        /// sequence as an EFMatTutorialTask.
        /// </summary>
        public override ITask BuildTask() {

            GeneralTaskBuilder builder = BaseBuilder();
            builder.SetTaskConfig(_taskConfig);

            var sequenceLength = 1;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(sequenceLength));
            return builder.Build(BuilderConfig);
        }

        protected override GeneralTask UseTask() { return new EFMatTutorialTask(); }
        protected override GeneralTaskView UseTaskView() { return new EFMatTaskTutorialView(); }
        protected override ITaskViewElements UseTaskViewElements() { return null; }

        // Trial

        protected override ITaskViewElements UseStimulusViewElements() { 
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        // Responder

        protected override ITaskViewElements UseResponseViewElements() { 
            return _viewElements.taskViewElements.responseViewElements;
        }
    }
}
