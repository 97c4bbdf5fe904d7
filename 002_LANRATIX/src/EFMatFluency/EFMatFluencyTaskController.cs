/*
 * Runs the fluency task sequence. BuildTasks creates an EFMatFluencyTasks object from the
 * controller config's task config and view elements, then builds it. When every task is done,
 * AllTasksDone calls TaskDone with null. TaskDone either hands completion to the router or ends
 * the controller.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using PropellerUFO;
using EFMat.ResultScreen;

namespace EFMatFluency
{
	public class EFMatFluencyTaskController : EFMatGeneralTaskController
	{
		/// <summary>
		/// Both properties cast on each read and give null if Config or Tasks is of another type.
		/// </summary>
		protected EFMatFluencyTaskControllerConfig _config 	{ get{ return Config as EFMatFluencyTaskControllerConfig; } }
		protected EFMatFluencyTasks 			 _tasks 		{ get{ return Tasks  as EFMatFluencyTasks; } }

        protected override bool IsTaskRunner()
        {
            return true;
        }

        protected override void AllTasksDone()
        {
            Debug.Log ( "[EFMatFluencyTaskController] AllTasksDone\n" );
            // Passing null means "no particular task", so finishing all tasks goes through the
            // same routing decision as a single task finishing.
            TaskDone( null );
        }

        protected override void TaskDone ( ITask task )
        {
            Debug.Log ( string.Format ( "[EFMatFluencyTaskController] TaskDone - task: {0}\n", task ));

            // When the router handles completion, ControllerDone is skipped.
            if ( RouterHandlesTaskDone() )
            {
                RoutedTaskDone ( false );
                return;
            }

            ControllerDone ();
        }

        protected override void BuildTasks ()
	    {
	        Tasks = CreateTasks ();
	        Tasks.BuildTasks ();
	    }

        /// <summary>
        /// This is virtual so a subclass can supply a different task collection; the base version
        /// wires in taskConfg and viewElements.
        /// </summary>
        protected virtual EFMatFluencyTasks CreateTasks()
        {
            return new EFMatFluencyTasks () { TaskConfig = _config.taskConfg, ViewElements = _config.viewElements };
        }
    }
}
