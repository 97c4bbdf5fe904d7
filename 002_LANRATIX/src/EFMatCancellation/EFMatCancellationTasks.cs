/*
 * Assembles the ordered list of cancellation tasks for a session from the flags in TaskConfig.
 * BuildTasks first creates a shared data source from the config and ViewElements. It then either
 * adds a single task-only task and stops, or adds a splash followed by the dog, cat and mixed
 * stages in that fixed order. Each stage can give a tutorial, practice, remedial and assessment
 * task. Every builder gets the same data source and view elements plus a config from
 * ShallowCloneConfig, and some results are also kept in named properties for later lookup.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using EFMat;

namespace EFMatCancellation
{
    public class EFMatCancellationTasks : IEFMatTasksBuilder
    {
        public EFMatCancellationTaskConfig TaskConfig { get; set; }
        /// <summary>
        /// Write-only from outside. CreateDataSource reads stimulusSets from it, so it must be
        /// assigned before BuildTasks or that call throws a NullReferenceException.
        /// </summary>
        public EFMatCancellationTaskControllerViewElements ViewElements { protected get; set; }

        /// <summary>
        /// These task properties are assigned only when their stage is built, so a stage that is
        /// switched off leaves its property null. Tutorials and the splash get no property.
        /// </summary>
        public EFMatCancellationTask TaskOnlyTask { get; private set; }

        public EFMatCancellationTask DogsFirstPracticeTask { get; private set; }
        public EFMatCancellationTask DogsRemedialTask { get; private set; }
        public EFMatCancellationTask DogsAssessmentTask { get; private set; }

        public EFMatCancellationTask CatsPracticeTask { get; private set; }
        public EFMatCancellationTask CatsRemedialTask { get; private set; }
        public EFMatCancellationTask CatsAssessmentTask { get; private set; }

        public EFMatCancellationTask DogsAndCatsPracticeTask { get; private set; }
        public EFMatCancellationTask DogsAndCatsRemedialTask { get; private set; }
        public EFMatCancellationTask DogsAndCatsAssessmentTask { get; private set; }

        private List<ITask> _tasks;
        public List<ITask> Tasks => _tasks;
        /// <summary>
        /// Reports 0 before BuildTasks has created the list; Tasks itself is null until then.
        /// </summary>
        public int Count => _tasks?.Count ?? 0;
        public EFMatCancellationDataSource DataSource { get; set; }

        /// <summary>
        /// Each call starts a new list, so tasks from an earlier call drop out of Tasks.
        /// </summary>
        public void BuildTasks()
        {
            _tasks = new List<ITask>();

            // Runs before any builder so every builder below gets the newly configured DataSource.
            CreateDataSource();

            // taskOnly overrides every enable flag: only one task is built and the splash is
            // skipped.
            if (TaskConfig.taskOnly)
            {
                BuildTaskOnly();
                return;
            }

            BuildSplash();

            if (TaskConfig.enableDogTutorial) {
                BuildDogTutorial();
            }

            // Remedial is nested under practice, so enableDogRemedial has no effect when dog
            // practice is off; the cat and mixed stages follow the same rule.
            if (TaskConfig.enableDogPractice)
            {
                BuildDogPractice();

                if (TaskConfig.enableDogRemedial)
                {
                    BuildDogRemedial();
                }
            }

            // Assessment does not depend on practice and can be built on its own.
            if (TaskConfig.enableDogAssessment)
            {
                BuildDogAssessment();
            }

            if (TaskConfig.enableCatTutorial) {
                BuildCatTutorial();
            }

            if (TaskConfig.enableCatPractice)
            {
                BuildCatPractice();

                if (TaskConfig.enableCatRemedial)
                {
                    BuildCatRemedial();
                }
            }

            if (TaskConfig.enableCatAssessment)
            {
                BuildCatAssessment();
            }

            if (TaskConfig.enableMixedTutorial) {
                BuildMixedTutorial();
            }

            if (TaskConfig.enableMixedPractice)
            {
                BuildMixedPractice();

                if (TaskConfig.enableMixedRemedial)
                {
                    BuildMixedRemedial();
                }
            }

            if (TaskConfig.enableMixedAssessment)
            {
                BuildMixedAssessment();
            }
        }

        private void BuildTaskOnly()
        {

            // BuilderConfig is left null for every builder in this class.
            Tasks.Add(new EFMatCancellationTaskOnlyTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            // Read right after the Add so it picks up the task just built.
            TaskOnlyTask = LastTask();

        }

        private void BuildSplash()
        {
            Tasks.Add(new EFMatCancellationSplashTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildDogTutorial()
        {
            Tasks.Add(new EFMatCancellationDogTutorialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildDogPractice()
        {
            Tasks.Add(new EFMatCancellationDogsFirstPracticeTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            DogsFirstPracticeTask = LastTask();
        }

        private void BuildDogRemedial()
        {
            Tasks.Add(new EFMatCancellationDogsRemedialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            DogsRemedialTask = LastTask();
        }

        private void BuildDogAssessment()
        {
            Tasks.Add(new EFMatCancellationDogsAssessmentTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            DogsAssessmentTask = LastTask();
        }

        private void BuildCatTutorial()
        {
            Tasks.Add(new EFMatCancellationCatTutorialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildCatPractice()
        {
            Tasks.Add(new EFMatCancellationCatsPracticeTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            CatsPracticeTask = LastTask();
        }

        private void BuildCatRemedial()
        {
            Tasks.Add(new EFMatCancellationCatsRemedialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            CatsRemedialTask = LastTask();
        }

        private void BuildCatAssessment()
        {
            Tasks.Add(new EFMatCancellationCatsAssessmentTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            CatsAssessmentTask = LastTask();
        }

        private void BuildMixedTutorial()
        {
            Tasks.Add(new EFMatCancellationDogsAndCatsTutorialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }


        private void BuildMixedPractice()
        {
            Tasks.Add(new EFMatCancellationDogsAndCatsPracticeTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            DogsAndCatsPracticeTask = LastTask();
        }

        private void BuildMixedRemedial()
        {
            Tasks.Add(new EFMatCancellationDogsAndCatsRemedialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            DogsAndCatsRemedialTask = LastTask();
        }

        private void BuildMixedAssessment()
        {
            Tasks.Add(new EFMatCancellationDogsAndCatsAssessmentTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            DogsAndCatsAssessmentTask = LastTask();
        }

        /// <summary>
        /// Returns null instead of throwing when the last task is not an EFMatCancellationTask,
        /// which leaves the named property null. Callers invoke it straight after Tasks.Add, so the
        /// list is never empty here.
        /// </summary>
        private EFMatCancellationTask LastTask()
        {
            return Tasks.Last() as EFMatCancellationTask;
        }

        /// <summary>
        /// Copies every enable flag and the block counts from TaskConfig into a new data source
        /// config, so the data source prepares data for the same stages BuildTasks builds. For
        /// example, PracticeBlockAmount becomes numPracticeTrials. It is virtual so subclasses can
        /// supply a different data source.
        /// </summary>
        protected virtual void CreateDataSource()
        {
            Debug.Log("[EFMatCancellationTasks] CreateDataSource\n");
            var dataSource = new EFMatCancellationDataSource();

            var taskConfig = TaskConfig;

            dataSource.Configure(new EFMatCancellationDataSourceConfig
            {
                taskOnly = taskConfig.taskOnly,
                enableDogTutorial = TaskConfig.enableDogTutorial,
                enableDogPractice = TaskConfig.enableDogPractice,
                enableDogRemedial = TaskConfig.enableDogRemedial,
                enableDogAssessment = TaskConfig.enableDogAssessment,
                enableCatTutorial = TaskConfig.enableCatTutorial,
                enableCatPractice = TaskConfig.enableCatPractice,
                enableCatRemedial = TaskConfig.enableCatRemedial,
                enableCatAssessment = TaskConfig.enableCatAssessment,
                enableMixedTutorial = TaskConfig.enableMixedTutorial,
                enableMixedPractice = TaskConfig.enableMixedPractice,
                enableMixedRemedial = TaskConfig.enableMixedRemedial,
                enableMixedAssessment = TaskConfig.enableMixedAssessment,
                stimSetType = taskConfig.stimSetType,
                stimulusSets = ViewElements.stimulusSets,

                numPracticeTrials = taskConfig.PracticeBlockAmount,
                numSingleAssessmentTrials = taskConfig.SingleBlockAmount,
                numMixedAssessmentTrials = taskConfig.MixedBlockAmount,
                numOfSetsPerBlock = taskConfig.NumberOfSetsPerBlock,
            });

            // Assigned only after Configure returns, so builders get the configured object.
            DataSource = dataSource;
        }

        /// <summary>
        /// Called once per builder, so each task's config comes from a separate call; the cats
        /// builders write stimType into the config they receive. Virtual so subclasses can change
        /// how configs are copied.
        /// </summary>
        protected virtual EFMatCancellationTaskConfig ShallowCloneConfig(EFMatCancellationTaskConfig taskConfig)
        {
            return EFMatCloneUtil.ShallowClone(taskConfig);
        }
    }
}
