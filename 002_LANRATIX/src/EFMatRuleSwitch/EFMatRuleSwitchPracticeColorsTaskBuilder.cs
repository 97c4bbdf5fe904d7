/*
 * Configures the color-only practice step. It keeps the practice stimulus view with feedback and
 * the MockTrialActivityIntro from EFMatRuleSwitchPracticeTaskBuilder. It swaps in the single-rule
 * practice task, the "color_practice" dataset and an intro whose mock trial shows the Colors type.
 */
using UnityEngine;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchPracticeColorsTaskBuilder : EFMatRuleSwitchPracticeTaskBuilder {
		protected override GeneralTask UseTask() {
			return new EFMatRuleSwitchPracticeSingleTask();
		}
		protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
			// The key must equal the DatasetId set by EFMatRuleSwitchDatasetColorPractice.
			return dataSource.DatasetWithKey("color_practice");
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			MockTrialActivityIntroConfig config = new MockTrialActivityIntroConfig() {
				infoViewConfig = new EFMatInfoViewConfig() {
					title = "Color Practice",
					body = "Tap on the matching color.",
					buttonLabel = ""
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatRuleSwitchMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).SetConfig(new EFMatRuleSwitchMockTrialViewConfig() {
					mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Colors
				})
			};
			return config;
		}
	}
}
