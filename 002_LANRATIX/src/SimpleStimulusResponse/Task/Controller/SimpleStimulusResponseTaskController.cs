/*
 * Runs the stimulus-response task sequence as a GeneralTaskController. BuildTasks creates the task
 * list through SimpleStimulusResponseTaskTasks using values from the controller config.
 * PrepareBegin wraps that list in a GeneralTaskRunner, and DoBegin starts the runner. When the
 * runner finishes, RunnerDone reports completion through ControllerDone. BuildTasks must have run
 * before PrepareBegin, because the runner reads the built list.
 */
using SimpleStimulusResponse.Task.Task;
using SimpleStimulusResponse.Task.Stimulus;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.AssetSource;
using SimpleStimulusResponse.Task.DataSource;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Builder;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.IndexSelector;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;
using UnityEngine;
using TaskPattern;
using GeneralTaskController = TaskPattern.GeneralTaskController;

namespace SimpleStimulusResponse.Task.Controller
{
    public class SimpleStimulusResponseTaskController : GeneralTaskController
    {
        
        SimpleStimulusResponseTaskTasks _tasksBuilder;
        GeneralTaskRunner _tasksRunner;
        /// <summary>
        /// This is null when Config is not a SimpleStimulusResponseTaskControllerConfig, and
        /// BuildTasks then throws on the first field it reads.
        /// </summary>
        protected SimpleStimulusResponseTaskControllerConfig _config => Config as SimpleStimulusResponseTaskControllerConfig;

        protected override void PrepareBegin()
        {
            CreateTasksRunner();
        }

        protected override bool DoBegin()
        {
            // Run returns before the tasks finish. Completion arrives later through the RunnerDone
            // callback.
            _tasksRunner.Run(RunnerDone);
            
            return false;
        }

        private void RunnerDone()
        {
            ControllerDone();
        }

        /// <summary>
        /// _tasksBuilder.Tasks is dereferenced here, so this throws NullReferenceException if
        /// BuildTasks has not run first.
        /// </summary>
        void CreateTasksRunner()
        {
            _tasksRunner = new GeneralTaskRunner
            {
                Tasks = _tasksBuilder.Tasks
            };
        }

        protected override void BuildTasks()
        {
            _tasksBuilder = new SimpleStimulusResponseTaskTasks
            {
                TaskConfig = _config.taskConfig,
                ViewElements = _config.viewElements,
                AdaptiveDifficultyAlgorithm = _config.adaptiveDifficultyAlgorithm,
                TrialIndexSelector = _config.trialIndexSelector,
                TaskDataAccessor = _config.taskDataAccessor,
                UsePractice = _config.UsePractice,
            };
            _tasksBuilder.BuildTasks();
        }
    }
}
