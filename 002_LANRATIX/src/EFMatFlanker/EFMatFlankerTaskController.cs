/*
 * Runs the Flanker stages as a task runner. It creates an EFMatFlankerTasks from the controller
 * config's task config and view elements, and when all tasks are done it reports completion
 * through TaskDone with a null argument.
 */
using Data;
using Data.Exporter;
using EFMat.Statistics;
using EFMatCongruency;
using TaskPattern;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace EFMatFlanker
{
    public class EFMatFlankerTaskController : EFMatCongruencyTaskController
    {
        /// <summary>
        /// Null when Tasks is not an EFMatFlankerTasks.
        /// </summary>
        protected EFMatFlankerTasks _tasks => Tasks as EFMatFlankerTasks;

        protected override bool IsTaskRunner()
        {
            return true;
        }

        protected override void AllTasksDone()
        {
            Debug.Log("[EFMatFlankerTaskController] AllTasksDone\n");
            TaskDone(null);
        }

        protected override EFMatCongruencyTasks CreateTasks()
        {
            Debug.Log("[EFMatFlankerTaskController] CreateTasks\n");
            return new EFMatFlankerTasks
            {
                TaskConfg = _config.taskConfg,
                ViewElements = _config.viewElements
            };
        }
    }
}
