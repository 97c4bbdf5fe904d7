/*
 * Practice task variant that counts errors but never reports failed practice.
 */
namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchRemedialTask : EFMatRuleSwitchPracticeTask, TaskPattern.IRemedialTask {
		protected override bool FailedPractice() {
			return false;
		}
    }
}
