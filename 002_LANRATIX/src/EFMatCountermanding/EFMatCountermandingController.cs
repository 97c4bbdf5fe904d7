/*
 * Specializes the congruency task controller for the countermanding game. It reports itself as a
 * task runner and creates an EFMatCountermandingTasks from the configured task settings and view
 * elements. When all tasks are done, it calls TaskDone with a null result.
 */
using EFMat;
using EFMatCongruency;
using E7.Native;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding {
  public class EFMatCountermandingController : EFMatCongruencyTaskController {
    protected EFMatCountermandingTasks _tasks 
    { 
      get => Tasks as EFMatCountermandingTasks;
    }

    protected override bool IsTaskRunner() {
      return true;
    }

    protected override EFMatCongruencyTasks CreateTasks() {
      Debug.Log("[EFMatCountermandingController] CreateTasks\n");
      return new EFMatCountermandingTasks { 
        TaskConfg = _config.taskConfg,
        ViewElements = _config.viewElements
      };
    }

    protected override void AllTasksDone() {
      Debug.Log("[EFMatCountermandingController] AllTasksDone\n");
      this.TaskDone(null);
    }
  }
}
