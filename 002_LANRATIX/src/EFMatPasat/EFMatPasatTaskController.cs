/*
 * Runs the summing task's sequence of tasks as its own task runner. BuildTasks creates an
 * EFMatPasatTasks from the config's task settings and view elements, then builds it. When every
 * task is done, control passes to TaskDone. TaskDone hands completion to the router when the
 * router handles it and otherwise ends the controller.
 */
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatPasat {
    public class EFMatPasatTaskController : EFMat.EFMatGeneralTaskController {
        protected EFMatPasatTaskControllerConfig _config {
            get { return Config as EFMatPasatTaskControllerConfig; }
        }

        protected EFMatPasatTasks _tasks { 
            get { return Tasks as EFMatPasatTasks; }
        }


        protected override bool IsTaskRunner() {
            return true;
        }
        
        protected override void AllTasksDone() {
            Debug.Log("[EFMatPasatTaskController] AllTasksDone\n");

            // Null is passed because no single task finished; TaskDone only logs the task before
            // choosing a route.
            TaskDone(null);
        }

        protected override void TaskDone(ITask task) {
            Debug.Log(string.Format("[EFMatPasatTaskController] TaskDone - task: {0}\n", task));
            if (RouterHandlesTaskDone()) {
                RoutedTaskDone(false);
            }
            else {
                ControllerDone();
            }
        }


        protected override void BuildTasks() {
            Tasks = CreateTasks();
            Tasks.BuildTasks();
        }


        protected virtual EFMatPasatTasks CreateTasks() {
            return new EFMatPasatTasks() {
                TaskConfig = _config.taskConfg,
                ViewElements = _config.viewElements
            };
        }
    }

}
