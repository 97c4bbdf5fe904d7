/*
 * Assembles the ordered list of Corsi tasks from one shared config and view element set.
 * BuildTasks first builds a single data source from the config. It then builds either one
 * task-only task or, in order, splash, optional tutorial, optional practice, remedial only
 * alongside practice, and assessment. Each builder gets the shared data source and view elements
 * but its own shallow copy of the config, and the practice, remedial, assessment and task-only
 * tasks are also kept in properties. TaskConfig and ViewElements must be set before BuildTasks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using EFMat;
using TaskPattern;
using FocusResponse;

namespace EFMatCorsi
{
    public class EFMatCorsiTasks : IEFMatTasksBuilder
    {
        private List<TaskPattern.ITask> _tasks;
        public EFMatCorsiTaskConfig TaskConfig { get; set; }
        /// <summary>
        /// Settable from outside, but readable only inside this class and its subclasses.
        /// </summary>
        public EFMatCorsiTaskControllerViewElements ViewElements { protected get; set; }
        public EFMatCorsiTask PracticeTask { get; private set; }
        public EFMatCorsiTask RemedialTask { get; private set; }
        public EFMatCorsiTask AssessmentTask { get; private set; }
        /// <summary>
        /// Each of these stays null until the matching build step runs; splash and tutorial tasks
        /// are reachable only through Tasks.
        /// </summary>
        public EFMatCorsiTask TaskOnlyTask { get; private set; }

        /// <summary>
        /// Null until BuildTasks runs, while Count reports 0 in that case.
        /// </summary>
        public List<ITask> Tasks { get { return _tasks; } }
        public int Count
        {
            get
            {
                if (_tasks != null)
                {
                    return _tasks.Count;
                }
                return 0;
            }
        }
        public EFMatCorsiDataSource DataSource { get; set; }

        public void BuildTasks()
        {
            _tasks = new List<ITask>();
            // The data source must exist before any builder is made, since each one is handed
            // DataSource.
            CreateDataSource();
            if (TaskConfig.taskOnly)
            {
                BuildTaskOnly();
            }
            else
            {
                BuildSplash();
                if (TaskConfig.enableTutorial)
                {
                    BuildTutorial();
                }
                if (TaskConfig.enablePractice)
                {
                    BuildPractice();
                    // Remedial is nested under practice. With enablePractice false and
                    // enableRemedial true, the list is splash then assessment. With tutorial off
                    // and practice and remedial on, it is splash, practice, remedial, assessment,
                    // for a Count of 4.
                    if (TaskConfig.enableRemedial)
                    {
                        BuildRemedial();
                    }
                }
                // Assessment is added on every non-task-only path.
                BuildAssessment();
            }
        }

        private void BuildTaskOnly()
        {
            EFMatCorsiTaskOnlyTaskBuilder taskOnlyBuilder = new EFMatCorsiTaskOnlyTaskBuilder();
            taskOnlyBuilder.DataSource = DataSource;
            // A shallow copy, so builders that write dataSource, dataset and stimulusSet into it
            // leave TaskConfig and the other builders' copies untouched. Objects that the fields
            // point to are still shared.
            taskOnlyBuilder.TaskConfig = ShallowCloneConfig(TaskConfig);
            taskOnlyBuilder.ViewElements = ViewElements;
            taskOnlyBuilder.BuilderConfig = null;
            Tasks.Add(taskOnlyBuilder.BuildTask());
            // Read right after Add, so it returns the task just built; the as cast gives null if
            // that task is not an EFMatCorsiTask.
            TaskOnlyTask = LastTask();
        }

        private void BuildSplash()
        {
            EFMatCorsiSplashTaskBuilder splashBuilder = new EFMatCorsiSplashTaskBuilder();
            splashBuilder.DataSource = DataSource;
            splashBuilder.TaskConfig = ShallowCloneConfig(TaskConfig);
            splashBuilder.ViewElements = ViewElements;
            splashBuilder.BuilderConfig = null;
            Tasks.Add(splashBuilder.BuildTask());
        }

        private void BuildTutorial()
        {
            EFMatCorsiTutorialTaskBuilder tutorialBuilder = new EFMatCorsiTutorialTaskBuilder();
            tutorialBuilder.DataSource = DataSource;
            tutorialBuilder.TaskConfig = ShallowCloneConfig(TaskConfig);
            tutorialBuilder.ViewElements = ViewElements;
            tutorialBuilder.BuilderConfig = null;
            Tasks.Add(tutorialBuilder.BuildTask());
        }

        private void BuildPractice()
        {
            EFMatCorsiPracticeTaskBuilder practiceBuilder = new EFMatCorsiPracticeTaskBuilder();
            practiceBuilder.DataSource = DataSource;
            practiceBuilder.TaskConfig = ShallowCloneConfig(TaskConfig);
            practiceBuilder.ViewElements = ViewElements;
            practiceBuilder.BuilderConfig = null;
            Tasks.Add(practiceBuilder.BuildTask());
            PracticeTask = LastTask();
        }

        private void BuildRemedial()
        {
            EFMatCorsiRemedialTaskBuilder remedialBuilder = new EFMatCorsiRemedialTaskBuilder();
            remedialBuilder.DataSource = DataSource;
            remedialBuilder.TaskConfig = ShallowCloneConfig(TaskConfig);
            remedialBuilder.ViewElements = ViewElements;
            remedialBuilder.BuilderConfig = null;
            Tasks.Add(remedialBuilder.BuildTask());
            RemedialTask = LastTask();
        }

        private void BuildAssessment()
        {
            EFMatCorsiAssessmentTaskBuilder assessmentBuilder = new EFMatCorsiAssessmentTaskBuilder();
            assessmentBuilder.DataSource = DataSource;
            assessmentBuilder.TaskConfig = ShallowCloneConfig(TaskConfig);
            assessmentBuilder.ViewElements = ViewElements;
            assessmentBuilder.BuilderConfig = null;
            Tasks.Add(assessmentBuilder.BuildTask());
            AssessmentTask = LastTask();
        }

        EFMatCorsiTask LastTask()
        {
            // Relies on the list being non-empty; every caller adds a task just before.
            return Tasks.Last() as EFMatCorsiTask;
        }

        protected void CreateDataSource()
        {
            EFMatCorsiDataSource dataSource = new EFMatCorsiDataSource();
            var dataSourceConfig = new EFMatCorsiDataSourceConfig();
            dataSourceConfig.corsiDatasetConfig = new EFMatCorsiDatasetConfig();
            dataSourceConfig.corsiDatasetConfig.DifficultyAlgorithm = TaskConfig.difficultyAlgorithm;
            dataSourceConfig.corsiDatasetConfig.SequenceType = TaskConfig.sequencesType;
            // The dataset stim type is fixed here, while the data source's stimType comes from
            // TaskConfig.
            dataSourceConfig.corsiDatasetConfig.StimType = EFMatCorsiDatasetItem.StimType.SmallGopher;
            dataSourceConfig.taskOnly = TaskConfig.taskOnly;
            dataSourceConfig.enableTutorial = TaskConfig.enableTutorial;
            dataSourceConfig.enablePractice = TaskConfig.enablePractice;
            dataSourceConfig.enableRemedial = TaskConfig.enableRemedial;
            // Reads ViewElements, so it must be set before BuildTasks.
            dataSourceConfig.stimulusSets = ViewElements.stimulusSets;
            dataSourceConfig.stimType = TaskConfig.stimType;
            dataSource.Configure(dataSourceConfig);
            DataSource = dataSource;
        }

        protected virtual EFMatCorsiTaskConfig ShallowCloneConfig(EFMatCorsiTaskConfig taskConfig)
        {
            // Uses MemberwiseClone through EFMatCloneUtil, so value fields are copied and
            // reference fields still point to the same objects. Subclasses can override this to
            // copy differently.
            return taskConfig.ShallowClone<EFMatCorsiTaskConfig>();
        }
    }
}
