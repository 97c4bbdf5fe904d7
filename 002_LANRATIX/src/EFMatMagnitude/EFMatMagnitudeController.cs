/*
 * Runs the magnitude task sequence as the task runner. CreateTasks hands the configured task list
 * to the comparison controller. When all tasks finish, the controller closes through TaskDone,
 * which passes control to the router when it handles task completion and otherwise ends the
 * controller itself.
 */
using UnityEngine;
using TabletopDirector;
using EFMatComparison;
using HappyTime;
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeController : EFMatComparisonTaskController
    {
        #region ITaskController Overrides

        protected override bool IsTaskRunner()
        {
            return true;
        }

        protected override void AllTasksDone()
        {
            Debug.Log("[EFMatMagnitudeController] AllTasksDone\n");
            // No single task is reported at this point, so null is passed as the task.
            this.TaskDone(null);
        }

        protected override void TaskDone(ITask task)
        {
            Debug.Log($"[EFMatNumberLineTaskController] TaskDone - task: {task}\n");
            if (RouterHandlesTaskDone())
            {
                RoutedTaskDone();
                return;
            }
            ControllerDone();
        }

        #endregion

        protected override EFMatComparisonTasks CreateTasks()
        {
            var tasks = new EFMatMagnitudeTasks
            {
                TaskConfig = _config.taskConfg,
                ViewElements = _config.viewElements
            };
            return tasks;
        }
    }
}
