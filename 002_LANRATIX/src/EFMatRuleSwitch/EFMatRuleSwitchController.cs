/*
 * Supplies the rule-switch task list to the congruency controller. CreateTasks builds an
 * EFMatRuleSwitchTasks from the config's task and view settings. When every task has finished, the
 * controller reports itself done through TaskDone(null).
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchController : EFMatCongruencyTaskController {
		protected EFMatRuleSwitchTasks _tasks { get { return Tasks as EFMatRuleSwitchTasks; } }
		protected override bool IsTaskRunner() {
			return true;
		}
		protected override void AllTasksDone() {
			Debug.Log("[EFMatRuleSwitchController] AllTasksDone\n");
			TaskDone(null);
		}
		protected override EFMatCongruencyTasks CreateTasks() {
			Debug.Log("[EFMatRuleSwitchController] CreateTasks\n");
			EFMatRuleSwitchTasks tasks = new EFMatRuleSwitchTasks() {
				TaskConfg = _config.taskConfg,
				ViewElements = _config.viewElements
			};
			return tasks;
		}
	}
}
