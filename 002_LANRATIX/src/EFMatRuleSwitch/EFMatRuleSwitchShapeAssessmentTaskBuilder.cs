/*
 * Configures the shape assessment step on top of EFMatRuleSwitchAssessmentTaskBuilder and changes
 * only two things. The dataset is looked up by the "shape_assessment" key that
 * EFMatRuleSwitchDatasetShapeAssessment sets. The intro config asks for fast shape matching and
 * sets up a mock trial provider with the Mixed type.
 */
using UnityEngine;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchShapeAssessmentTaskBuilder : EFMatRuleSwitchAssessmentTaskBuilder {
		protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
			return dataSource.DatasetWithKey("shape_assessment");
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			MockTrialActivityIntroConfig config = new MockTrialActivityIntroConfig() {
				infoViewConfig = new EFMatInfoViewConfig() {
					title = "Your turn!",
					body = "Tap on the matching shape. Be fast and accurate.",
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
