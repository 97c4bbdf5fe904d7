/*
 * Runs the Stroop comparison set: it answers the base runner query with true, builds
 * EFMatStroopTasks from `_config`, and on AllTasksDone ends either through the router or by
 * closing the controller.
 */
using EFMatComparison;
using TaskPattern;
using UnityEngine;

namespace EFMatStroop
{
    public class EFMatStroopController : EFMatComparisonTaskController
    {
        protected override bool IsTaskRunner()
        {
            return true;
        }
        
        protected override void AllTasksDone()
        {
            Debug.Log("[EFMatStroopController] AllTasksDone\n");
            // Passes null because no single task is finished here; the same completion branch as a
            // real TaskDone then runs.
            TaskDone(null);
        }

        protected override void TaskDone(ITask task)
        {
            Debug.Log(string.Format("[EFMatNumberLineTaskController] TaskDone - task: {0}\n", task));
            // Exactly one ending is taken: a router that handles TaskDone gets
            // RoutedTaskDone(false), otherwise ControllerDone ends the controller directly.
            if (RouterHandlesTaskDone())
            {
                RoutedTaskDone(false);
            }
            else
            {
                ControllerDone();
            }
        }
        
        protected override EFMatComparisonTasks CreateTasks()
        {
            // Both settings come from `_config`, so the Stroop task set uses the controller's own
            // task config and view elements.
            return new EFMatStroopTasks
            {
                TaskConfig  = _config.taskConfg,
                ViewElements = _config.viewElements
            };
        }

    }
}
