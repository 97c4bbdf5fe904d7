/*
 * Assembles the EFMatPasat tasks. EFMatPasatBaseTaskBuilder fills the generic builder's factory
 * methods with EFMatPasat classes and a simple sequence algorithm, and
 * EFMatPasatAssessmentTaskBuilder adds the assessment dataset, item configurator, algorithm length
 * and intro. EFMatPasatTasks first creates one data source from the task config, then runs the
 * per-phase builders in a fixed order and collects their tasks into one list. TaskConfig must be
 * set before BuildTasks, and the builders read their inputs through typed casts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatPasat
{
    /// <summary>
    /// Base class for configuring pattern on time task.
    /// This configures parts that are common to any user case.
    /// Use cased overide this class to configure their unhique build.
    /// </summary>
    public class EFMatPasatBaseTaskBuilder : EFMatTaskBuilder
    {
     /// <summary>
     /// These casts give null when the underlying property holds another type, and members that
     /// dereference them then throw NullReferenceException.
     /// </summary>
     protected EFMatPasatTaskConfig _taskConfig => TaskConfig as EFMatPasatTaskConfig; 
     protected EFMatPasatTaskControllerViewElements _viewElements => ViewElements as EFMatPasatTaskControllerViewElements; 
     protected EFMatPasatDataSource _dataSource => DataSource as EFMatPasatDataSource; 

        /// <summary>
        /// Setting the algorithm here gives it to every derived builder; the assessment builder
        /// calls this first and then adds its own config.
        /// </summary>
        protected override GeneralTaskBuilder BaseBuilder()
        {
          var builder = base.BaseBuilder();
            builder.SetAlgorithm(UseSimpleSequenceAlgorithm());
          return builder;
        }


        protected  override GeneralTask UseTask()
        {
            return new EFMatPasatTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new EFMatPasatTaskView();
        }

        /// <summary>
        /// View elements are null at this level, and phase builders such as the assessment one
        /// return real elements from _viewElements.
        /// </summary>
        protected override ITaskViewElements UseTaskViewElements()
        {
            return null;
        }


        protected override GeneralTaskTrial UseTrial()
        {
            return new EFMatPasatTaskTrial();
        }

         protected override GeneralTaskView UseStimulusView()
         {
            return new EFMatPasatStimulusView();
         }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }


        protected override GeneralTaskResponder UseResponder()
        {
            return new EFMatPasatResponder();
        }
        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatPasatResponseView();
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return null;
        }


        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new EFMatPasatTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new EFMatPasatSummaryLogger();
        }

        /// <summary>
        /// The timing config arrives as the interface type and is cast, so a config of another type
        /// reaches the responder config as null.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            return new EFMatPasatResponderConfig()
            {
                timingConfig = timingConfig as EFMatPasatTimingConfig,
            };
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new EFMatPasatAccumulator();
        }

        /// <summary>
        /// Returns null here, and each phase builder picks its own dataset by key.
        /// </summary>
        protected virtual EFMatPasatDataset UseDataset(EFMatPasatDataSource dataSource)
        {
            return null;
        }


        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return null;
        }


        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
        {
            return null;
        }


        /// <summary>
        /// The key is not used by this method, and every call returns a new configurator.
        /// </summary>
        protected virtual EFMatPasatItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new EFMatPasatItemConfigurator();
        }

        /// <summary>
        /// Target-typed new builds an EFMatPasatItemConfiguratorConfig holding the given dataset.
        /// </summary>
        protected virtual EFMatPasatItemConfiguratorConfig ItemConfiguratorConfig(EFMatPasatDataset dataset)
        {
            return new()
            {
                dataset = dataset
            };
        }

    }


    public class EFMatPasatTasks : IEFMatTasksBuilder
    {
        public EFMatPasatTaskConfig TaskConfig { get; set; }
        /// <summary>
        /// The public setter lets the owner supply view elements, while only this class and its
        /// subclasses can read them.
        /// </summary>
        public EFMatPasatTaskControllerViewElements ViewElements {protected get; set; }
        public EFMatPasatTask PracticeTask { get; private set; }
        public EFMatPasatTask RemedialTask { get; private set; }
        public EFMatPasatTask AssessmentTask { get; private set; }
        public EFMatPasatTask TaskOnlyTask { get; private set; }

        private List<ITask> _tasks;
        public List<ITask> Tasks
        {
            get
            {
                return _tasks;
            }
        }

        /// <summary>
        /// Reports zero before BuildTasks has created the list, while Tasks itself is still null at
        /// that point.
        /// </summary>
        public int Count
        {
            get
            {
                return this._tasks?.Count ?? 0;
            }
        }

        /// <summary>
        /// Each call starts a new list, so tasks from an earlier call are dropped.
        /// </summary>
        public void BuildTasks()
        {
            _tasks = new List<ITask>();
            // The data source is created before any builder runs because every builder receives
            // DataSource.
            CreateDataSource();
            // Task-only mode builds a single task and skips every other phase.
            if (TaskConfig.taskOnly)
            {
                BuildTaskOnly();
                return;
            }
            // Otherwise the order is splash, then tutorial and practice when enabled, then
            // remedial only when practice is also enabled, and assessment last. For example,
            // tutorial off with practice and remedial on gives splash, practice, remedial,
            // assessment.
            BuildSplash();
            if (TaskConfig.enableTutorial)
            {
                BuildTutorial();
            }
            if (TaskConfig.enablePractice)
            {
                BuildPractice();
                if (TaskConfig.enableRemedial)
                {
                    BuildRemedial();
                }
            }
            BuildAssessment();
        }

        private void BuildTaskOnly()
        {
            // Each builder gets the result of ShallowCloneConfig instead of TaskConfig itself, so
            // fields a builder writes on its config land on that result.
            Tasks.Add(new EFMatPasatTaskOnlyTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null,//Make sure this is an empty one.
            }.BuildTask());
            // This runs right after the add, so the list is not empty and its last item is the
            // task just built.
            TaskOnlyTask = LastTask();
        }

        private void BuildSplash()
        {
            Tasks.Add(new EFMatPasatSplashTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null,//Make sure this is an empty one.
            }.BuildTask());
        }

        private void BuildTutorial()
        {
            Tasks.Add(new EFMatPasatTutorialTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null,//Make sure this is an empty one.
            }.BuildTask());
        }

        private void BuildPractice()
        {
            Tasks.Add(new EFMatPasatPracticeTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null,//Make sure this is an empty one.
            }.BuildTask());
        }

        private void BuildRemedial()
        {
            Tasks.Add(new EFMatPasatRemedialTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null,//Make sure this is an empty one.
            }.BuildTask());
        }

        private void BuildAssessment()
        {
            Tasks.Add(new EFMatPasatAssessmentTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null,//Make sure this is an empty one.
            }.BuildTask());
        }

        private EFMatPasatTask LastTask()
        {
            // The as cast yields null if the last task is not an EFMatPasatTask, and Last throws
            // on an empty list.
            return Tasks.Last() as EFMatPasatTask;
        }


        /// <summary>
        /// Copies the task-only flag, the sum ranges for the first and second sets and both
        /// trials-per-block counts from TaskConfig into the data source config.
        /// </summary>
        protected virtual void CreateDataSource()
        {
            EFMatPasatDataSource ds = new EFMatPasatDataSource();
            ds.Configure(new EFMatPasatDataSourceConfig()
            {
                taskOnly = TaskConfig.taskOnly,
                minSumFirstSet = TaskConfig.minSumFirstSet,
                maxSumFirstSet = TaskConfig.maxSumFirstSet,
                minSumSecondSet = TaskConfig.minSumSecondSet,
                maxSumSecondSet = TaskConfig.maxSumSecondSet,
                numTrialsPerPracticeBlock = TaskConfig.numTrialsPerPracticeBlock,
                numTrialsPerBlock = TaskConfig.numTrialsPerBlock
            });
            DataSource = ds;
        }
        public EFMatPasatDataSource DataSource { get; set; }

        protected virtual EFMatPasatTaskConfig ShallowCloneConfig(EFMatPasatTaskConfig taskConfg) 
        {
            return EFMatCloneUtil.ShallowClone(taskConfg );
        }
    }


    public class EFMatPasatAssessmentTaskBuilder : EFMatPasatBaseTaskBuilder
    {
        /// <summary>
        /// Configure all parts that are common to any user case.
        /// Use cased overide this method to configure the
        /// part that is unhique unit case.
        /// </summary>
        protected override GeneralTaskBuilder BaseBuilder()
        {
            // The base call comes first, so the algorithm is already on the builder before its
            // config is set below.
            var builder = base.BaseBuilder();
            _taskConfig.dataSource = _dataSource;
            // dataSource is stored on the config first because the dataset lookup reads it back
            // from there.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            builder.SetTaskConfig(_taskConfig);
            // this uses just one itemconfiugrator with a single key to config the enitre set. 
            // if you have two different styles of task items you can use 
            // both to configure them with two different keys
            var itemConfKey = "";
            // if you would have two or more choice pools you can use one ooverlapping configuator with muliple pools just item key
            builder.SetItemConfigurator(ItemConfiguratorWithKey(itemConfKey));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));
            // The sequence length equals the dataset's count, so with 20 items the algorithm hands
            // out indices 0 to 19, one per trial; a null dataset makes this line throw.
            var sequenceLength = _taskConfig.dataset.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(sequenceLength));
            return builder;
        }
        protected override EFMatPasatDataset UseDataset(EFMatPasatDataSource dataSource)
        {
            // Looks up the assessment dataset by key in the shared data source.
            return dataSource.DatasetWithKey("Assessment");
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            // This override and the two below read nested view elements, so ViewElements must be
            // an EFMatPasatTaskControllerViewElements with taskViewElements set.
            return _viewElements.taskViewElements;
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.taskViewElements.responseViewElements;
        }




        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // The intro is set not to wait for a click and to start with no delay. The mock trial
            // provider gets the mock trial view elements, while the activity itself uses the intro
            // view elements.
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Great, now you get to do the real thing!",
                    body = "Quickly solve sums. One of the numbers will always be hidden.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatPasatMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
            };
        }
        protected override ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }
    }

}
