/*
 * Configures a step that runs the "taskOnly" trials and supplies no intro parts: all four intro
 * hooks return null. Everything else is inherited from EFMatRuleSwitchAssessmentTaskBuilder.
 */
using UnityEngine;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchTaskOnlyTaskBuilder : EFMatRuleSwitchAssessmentTaskBuilder {
		protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
			return dataSource.DatasetWithKey("taskOnly");
		}
		protected override ITaskActivity UseTaskIntro() {
			return null;
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			return null;
		}
		protected override ITaskView UseTaskIntroView() {
			return null;
		}
		protected override ITaskViewElements UseTaskIntroViewElements() {
			return null;
		}
	}
}
