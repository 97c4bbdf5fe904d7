/*
 * Runs a list of tasks in order, starting each one when the previous one finishes, and optionally
 * registers with a router object found in the scene. Control moves from DoBegin, through
 * StartRunTasks, to RunNextTask. RunTask then begins the task with RunTaskDone as its callback,
 * and RunTaskDone calls RunNextTask again, until no next task exists and AllTasksDone is called.
 * NextTask chooses the next task using practice outcomes: remedial tasks run only after a failed
 * practice. The transition methods store a completion callback and invoke it once, either
 * immediately or when a subclass signals that its animation has finished.
 */
using System;
using System.Linq;
using TaskPattern;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EFMat {
	public class EFMatGeneralTaskController : GeneralTaskController {
		protected EFMatRouter Router;
		/// <summary>
		/// Set to true exactly when a router was found at begin time.
		/// </summary>
		protected bool WaitForTransIn;

		protected Action<EFMatGeneralTaskController> _transInDone;
		protected Action<EFMatGeneralTaskController> _transOutDone;

		/// <summary>
		/// Must be assigned before StartRunTasks runs, because IndexOfTask and TaskAtIndex read it
		/// without a null check.
		/// </summary>
		protected IEFMatTasksBuilder Tasks;
		protected ITask _currentTask;
		public ITask CurrentTask { get { return _currentTask; } }
		/// <summary>
		/// Holds the most recent NextTask result; null means the run has finished.
		/// </summary>
		protected ITask _nextTask;

		/// <summary>
		/// Registering lets the router drive transitions and task completion for this controller.
		/// </summary>
		protected override void PrepareBegin() {
			Router = FindRouter();
			WaitForTransIn = Router != null;

			if (Router == null) { return; }
			Router?.RegisterController(this);
		}

		protected override bool DoBegin() {
			// Only subclasses that return true from IsTaskRunner start the task sequence here.
			if (IsTaskRunner()) {
				StartRunTasks();
			}
			return false;
		}

		protected virtual bool IsTaskRunner() {
			return false;
		}

		protected void StartRunTasks() {
			// Clearing both references restarts the sequence from the first task.
			_nextTask = null;
			_currentTask = null;
			RunNextTask(null);
		}

		protected bool IsRunTasksDone() {
			return _nextTask == null;
		}

		/// <summary>
		/// Each task's completion callback re-enters here, so the whole sequence advances through a
		/// chain of callbacks rather than a loop.
		/// </summary>
		protected void RunNextTask(ITask currentTask) {
			_nextTask = NextTask(currentTask);
			Debug.Log($"[EFMatGeneralTaskController] RunNextTask - currentTask: {currentTask}, _nextTask: {_nextTask}\n");

			if (IsRunTasksDone()) {
				AllTasksDone();
				return;
			}

			_currentTask = _nextTask;
			RunTask(_currentTask);
		}

		protected virtual void RunTask(ITask task) {
			// The task must invoke RunTaskDone when it finishes, otherwise the sequence stops at
			// this task.
			task.Begin(RunTaskDone);
		}

		protected void RunTaskDone(ITask task) {
			Debug.Log($"[EFMatGeneralTaskController] RunTaskDone - task: {task}\n");
			RunNextTask(task);
		}

		//
		// Next Task
		//

		protected virtual ITask NextTask(ITask currentTask) {
			// A null current task means the run is starting, so the first task in the list is
			// chosen.
			if (currentTask == null) {
				return TaskAtIndex(0);
			}

			ITask nextTask = NextTaskInList(currentTask);
			// After a failed practice, the next task is returned even if it is remedial, so the
			// remedial task runs.
			if (FailedPractice(currentTask)) { return nextTask; }
			// After a passed practice, or any other task, a directly following remedial task is
			// skipped. For example, with the list [Practice, Remedial, Main], a pass goes from
			// Practice to Main and a failure goes from Practice to Remedial and then to Main.
			if (nextTask is IRemedialTask) { return NextTaskInList(nextTask); }

			return nextTask;
		}

		/// <summary>
		/// Only an EFMatTaskOutput can report a failed practice; any other output type counts as
		/// not failed.
		/// </summary>
		protected bool FailedPractice(ITask currentTask) {
			EFMatTaskOutput taskOutput = currentTask.TaskOutput() as EFMatTaskOutput;
			if (taskOutput == null) { return false; }

			return taskOutput.failedPractice;
		}

		protected ITask NextTaskInList(ITask task) {
			if (task == null) { return TaskAtIndex(0); }

			int index = IndexOfTask(task);
			// A task not in the list ends the sequence, and so does the last task, because
			// TaskAtIndex returns null past the end.
			if (index < 0) { return null; }

			return TaskAtIndex(index + 1);
		}

		/// <summary>
		/// Returns null for the first task and for a task not in the list, since both give an index
		/// below zero.
		/// </summary>
		protected ITask PreviousTaskInList(ITask task) {
			int index = IndexOfTask(task);
			return TaskAtIndex(index - 1);
		}

		protected int IndexOfTask(ITask task) {
			if (Tasks.Count < 1) { return -1; }

			return Tasks.Tasks.IndexOf(task);
		}

		/// <summary>
		/// Returns null rather than throwing for an empty list or any out-of-range index.
		/// </summary>
		protected ITask TaskAtIndex(int index) {
			if (Tasks.Count < 1) { return null; }
			if (index < 0 || index >= Tasks.Count) { return null; }
			return Tasks.Tasks[index];
		}

		//
		// Done
		//

		protected virtual void AllTasksDone() {
			// Hook reached when NextTask returns null; subclasses override it to finish the run.
			Debug.Log("[EFMatGeneralTaskController] AllTasksDone\n");
		}

		//
		// Router
		//

		public EFMatRouter FindRouter() {
			// Looks up an active scene object by the exact name "EFMatRouter" and returns null if
			// there is none or if it lacks the component.
			GameObject routerGameObject = GameObject.Find("EFMatRouter");
			if (routerGameObject == null) { return null; }

			return routerGameObject.GetComponent<EFMatRouter>();
		}

		/// <summary>
		/// Callers can use this to check whether RoutedTaskDone has a router to report to.
		/// </summary>
		public virtual bool RouterHandlesTaskDone() {
			return this.Router != null;
		}

		/// <summary>
		/// Requires Router to be set; it unregisters this controller and ignores the aborted flag.
		/// </summary>
		public virtual void RoutedTaskDone(bool aborted = false) {
			Router.UnRegisterController(this);
		}

		//
		// Transition
		//

		public void TransIn(EFMatTransitionProperties props, Action<EFMatGeneralTaskController> done) {
			// The callback is stored before DoTransIn runs, so a subclass that completes
			// synchronously can still reach it.
			Debug.Log("[EFMatGeneralTaskController] TransIn\n");
			_transInDone = done;

			// When DoTransIn returns false there is no asynchronous transition, so completion is
			// reported immediately.
			if (!DoTransIn(props)) {
				TransInDone();
			}
		}

		/// <summary>
		/// A subclass that returns true must call TransInDone itself when its transition ends.
		/// </summary>
		protected virtual bool DoTransIn(EFMatTransitionProperties props) {
			return false;
		}

		/// <summary>
		/// Clearing the callback after invoking it makes each TransIn report completion at most
		/// once.
		/// </summary>
		protected void TransInDone() {
			_transInDone?.Invoke(this);
			_transInDone = null;
		}

		/// <summary>
		/// Mirrors TransIn: the callback is stored first and invoked either immediately or later by
		/// TransOutDone.
		/// </summary>
		public void TransOut(EFMatTransitionProperties props, Action<EFMatGeneralTaskController> done) {
			Debug.Log("[EFMatGeneralTaskController] TransOut\n");
			_transOutDone = done;

			if (!DoTransOut(props)) {
				TransOutDone();
			}
		}

		protected virtual bool DoTransOut(EFMatTransitionProperties props) {
			return false;
		}

		/// <summary>
		/// Clearing after invoking makes each TransOut report completion at most once.
		/// </summary>
		protected void TransOutDone() {
			_transOutDone?.Invoke(this);
			_transOutDone = null;
		}
	}
}
