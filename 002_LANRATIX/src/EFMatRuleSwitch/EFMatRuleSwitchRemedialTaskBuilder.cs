/*
 * Configures the mixed-rule retry step and is the parent of the color and shape remedial builders.
 * It swaps in the remedial task and a retry intro with a Mixed mock trial. The dataset, the
 * practice stimulus view and the intro activity, view and elements all come from
 * EFMatRuleSwitchPracticeTaskBuilder.
 */
using UnityEngine;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchRemedialTaskBuilder : EFMatRuleSwitchPracticeTaskBuilder {
		protected override GeneralTask UseTask() {
			return new EFMatRuleSwitchRemedialTask();
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			MockTrialActivityIntroConfig config = new MockTrialActivityIntroConfig() {
				infoViewConfig = new EFMatInfoViewConfig() {
					title = "Let’s try this again",
					body = "Watch out, the rules will change now! Sometimes you will match by color and other times by shape. Be fast and accurate.",
					buttonLabel = ""
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatRuleSwitchMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).SetConfig(new EFMatRuleSwitchMockTrialViewConfig() {
					mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Mixed
				})
			};
			return config;
		}
	}
}
