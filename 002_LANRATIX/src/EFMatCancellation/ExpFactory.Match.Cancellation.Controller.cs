/*
 * Controls the cancellation task set. BuildTasks creates EFMatCancellationTasks from the config's
 * task and view settings and then builds them. When all tasks finish, completion goes to the
 * router if it handles it; otherwise the controller ends itself.
 */
using EFMat;
using TaskPattern;
using UnityEngine;
using UnityEngine.Assertions;

using DG.Tweening;

namespace EFMatCancellation {
	public class EFMatCancellationTaskController : EFMatGeneralTaskController {
		/// <summary>
		/// Null when Config is not an EFMatCancellationTaskControllerConfig.
		/// </summary>
		protected EFMatCancellationTaskControllerConfig _config {get { return Config as EFMatCancellationTaskControllerConfig; }}
		protected EFMatCancellationTasks _tasks {get { return Tasks as EFMatCancellationTasks; }}

		protected override bool IsTaskRunner() {
			return true;
		}

		protected override void AllTasksDone() {
			Debug.Log("[EFMatCancellationTaskController] AllTasksDone\n");
			// TaskDone only logs its argument, so null is enough here.
			TaskDone(null);
		}

		protected override void TaskDone(ITask task) {
			Debug.Log("[EFMatCancellationTaskController] TaskDone - task: " + task + "\n");
			if (RouterHandlesTaskDone()) {
				RoutedTaskDone(false);
			} else {
				ControllerDone();
			}
		}

		protected override void BuildTasks() {
			Debug.Log("[EFMatCancellationTaskController] BuildTasks\n");
			Tasks = CreateTasks();
			Tasks.BuildTasks();
		}

		protected virtual EFMatCancellationTasks CreateTasks() {
			Debug.Log("[EFMatCancellationTaskController] CreateTasks\n");

			var tasks = new EFMatCancellationTasks {
				TaskConfig = _config.taskConfig,
				ViewElements = _config.viewElements
			};
			return  tasks;
		}
	}
}
