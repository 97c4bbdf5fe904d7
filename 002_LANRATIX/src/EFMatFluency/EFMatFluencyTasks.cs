/*
 * Assembles the ordered list of fluency stages. BuildTasks first creates one data source from the
 * task config. It then builds either a single task-only stage or, in this order, splash, tutorial,
 * practice, remedial and assessment. Each stage except splash is skipped when its config flag is
 * off. Every stage builder gets the same data source and view elements but its own shallow clone
 * of TaskConfig, so a builder that writes dataSource and dataset onto its config leaves the shared
 * config's fields alone. TaskConfig must be set before BuildTasks is called.
 */
using System.Collections.Generic;
using System.Linq;
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyTasks : EFMat.IEFMatTasksBuilder
    {
        public EFMatFluencyTaskConfig TaskConfig { get; set; }
        public EFMatFluencyTaskControllerViewElements ViewElements { protected get; set; }
        public EFMatFluencyTask TaskOnlyTask { get; private set; }

        public List<ITask> Tasks => _tasks;
        /// <summary>
        /// Count is 0 before BuildTasks runs, when the list is still null.
        /// </summary>
        public int Count { get { return _tasks != null ? _tasks.Count : 0; } }
        private List<ITask> _tasks;

        public EFMatFluencyDataSource DataSource { get; set; }

        public void BuildTasks()
        {
            // Each call starts a new list and a new data source, so tasks from an earlier build
            // are dropped.
            _tasks = new List<ITask>();
            CreateDataSource();

            // taskOnly wins over every enable flag; none of the other stages are built.
            if(TaskConfig.taskOnly)
            {
                BuildTaskOnly();
                return;
            }

            BuildSplash();
            BuildTutorial();
            BuildPractice();
            BuildRemedial();
            BuildAssessment();
        }

        private void BuildTaskOnly()
        {
            ITask task = new EFMatFluencyTaskOnlyTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask();
            Tasks.Add(task);
            // TaskOnlyTask is null if the builder returns a task that is not an EFMatFluencyTask,
            // because LastTask casts with `as`.
            TaskOnlyTask = LastTask();
        }

        private void BuildSplash()
        {
            ITask task = new EFMatFluencySplashTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask();
            Tasks.Add(task);
        }

        private void BuildTutorial()
        {
            if(!TaskConfig.enableTutorial) return;

            ITask task = new EFMatFluencyTutorialTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask();
            Tasks.Add(task);
        }

        private void BuildPractice()
        {
            if(!TaskConfig.enablePractice) return;

            ITask task = new EFMatFluencyPracticeTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask();
            Tasks.Add(task);
        }

        private void BuildRemedial()
        {
            // Remedial needs practice as well: with enablePractice false and enableRemedial true,
            // no remedial stage is added.
            if(!TaskConfig.enablePractice || !TaskConfig.enableRemedial) return;

            ITask task = new EFMatFluencyRemedialTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask();
            Tasks.Add(task);
        }

        private void BuildAssessment()
        {
            if(!TaskConfig.enableAssessment) return;

            ITask task = new EFMatFluencyAssessmentTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask();
            Tasks.Add(task);
        }

        private EFMatFluencyTask LastTask()
        {
            // Last() throws on an empty list; it is only called right after an Add.
            return Tasks.Last() as EFMatFluencyTask;
        }

        protected virtual void CreateDataSource()
        {
            EFMatFluencyDataSource dataSource = new EFMatFluencyDataSource();
            // The data source settings are copied from the config once here, before any stage is
            // built.
            dataSource.Configure(new EFMatFluencyDataSourceConfig()
            {
                randomSetFirst = TaskConfig.randomSetFirst,
                durationPerSet = TaskConfig.durationPerSet,
                datasetList = TaskConfig.datasetList
            });
            DataSource = dataSource;
        }

        protected virtual EFMatFluencyTaskConfig ShallowCloneConfig(EFMatFluencyTaskConfig taskConfg)
        {
            // A shallow clone gives each stage its own top-level fields, but any nested objects
            // are still shared between stages.
            return EFMat.EFMatCloneUtil.ShallowClone(taskConfg);
        }
    }
}
