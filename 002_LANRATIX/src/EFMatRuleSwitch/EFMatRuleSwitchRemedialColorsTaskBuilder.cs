/*
 * Configures the color-only retry step. Through EFMatRuleSwitchRemedialTaskBuilder it inherits the
 * practice stimulus view and intro pieces. It uses the remedial task, the "color_remedial" dataset
 * and a retry intro whose mock trial shows the Colors type.
 */
using UnityEngine;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchRemedialColorsTaskBuilder : EFMatRuleSwitchRemedialTaskBuilder {
		protected override GeneralTask UseTask() {
			return new EFMatRuleSwitchRemedialTask();
		}
		protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
			// The key must equal the DatasetId set by EFMatRuleSwitchDatasetColorRemedial.
			return dataSource.DatasetWithKey("color_remedial");
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			MockTrialActivityIntroConfig config = new MockTrialActivityIntroConfig() {
				infoViewConfig = new EFMatInfoViewConfig() {
					title = "Let’s try this again",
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
