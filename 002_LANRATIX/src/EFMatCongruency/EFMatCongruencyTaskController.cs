using Logging;
using TaskPattern;
using EFMat;
using UnityEngine;

namespace EFMatCongruency
{
    ///<summary>
    /// Defines EFMatCongruency Task Controller.
    ///<summary>
    ///<remarks>
    /// Tasks are constructed by the EFMatCongruencyTasks object and are controlled
    /// by the EFMatCongruencyTaskController.
    ///</remarks>
    public class EFMatCongruencyTaskController : EFMatGeneralTaskController
    {
        /// <summary>
        /// Reference to the config with the appropriate type.
        /// </summary>
        protected EFMatCongruencyTaskControllerConfig _config
        {
            get { return Config as EFMatCongruencyTaskControllerConfig; }
        }

        /// <summary>
        /// Reference to the tasks with the appropriate type.
        /// </summary>
        protected EFMatCongruencyTasks _tasks
        {
            get { return Tasks as EFMatCongruencyTasks; }
        }

        /// <summary>
        /// Marks this controller as the one that runs the tasks itself.
        /// </summary>
        protected override bool IsTaskRunner()
        {
            return true;
        }

        /// <summary>
        /// Exactly one completion path runs. Either the router receives RoutedTaskDone(false), or
        /// the controller finishes directly.
        /// </summary>
        protected override void TaskDone(ITask task)
        {
            Debug.Log(string.Format("[EFMatCongruencyTaskController] TaskDone - task: {0}\n", task));
            if (RouterHandlesTaskDone())
            {
                RoutedTaskDone(false);
            }
            else
            {
                ControllerDone();
            }
        }

        protected override void BuildTasks()
        {
            Debug.Log(string.Format("[EFMatCongruencyTaskController] BuildTasks\n"));
            // Tasks is assigned before BuildTasks is called on it, so the builder runs against the
            // stored instance.
            Tasks = CreateTasks();
            Tasks.BuildTasks();
        }

        /// <summary>
        /// Passes the controller config's objects by reference. Throws if Config is not an
        /// EFMatCongruencyTaskControllerConfig, because _config is then null. DataSource is not set
        /// here.
        /// </summary>
        protected virtual EFMatCongruencyTasks CreateTasks()
        {
            Debug.Log(string.Format("[EFMatCongruencyTaskController] CreateTasks\n"));
            EFMatCongruencyTasks tasks = new EFMatCongruencyTasks()
            {
                TaskConfg = _config.taskConfg,
                ViewElements = _config.viewElements,
            };
            return tasks;
        }
    }
}
