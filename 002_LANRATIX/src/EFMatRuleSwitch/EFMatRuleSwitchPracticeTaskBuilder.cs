/*
 * Configures the mixed-rule practice step on top of the assessment builder, and is the parent of
 * the color, shape and remedial builders shown here. It picks the mixed practice task, the
 * "mixed_practice" dataset and a stimulus view that carries the practice feedback elements. Its
 * intro is made of MockTrialActivityIntro, a config with a Mixed mock trial,
 * MockTrialActivityIntroView and introViewElements. Subclasses replace only the task, the dataset
 * or the intro config, so they keep this stimulus view and the intro activity, view and elements.
 */
using UnityEngine;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchPracticeTaskBuilder : EFMatRuleSwitchAssessmentTaskBuilder {
		protected override GeneralTaskBuilder BaseBuilder() {
			return base.BaseBuilder();
		}
		protected override GeneralTask UseTask() {
			return new EFMatRuleSwitchPracticeMixedTask();
		}
		protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
			return dataSource.DatasetWithKey("mixed_practice");
		}
		protected override GeneralTaskView UseStimulusView() {
			GeneralTaskView view = new EFMatRuleSwitchPracticeStimulusView() {
				practiceFeedbackElements = _viewElements.practiceFeedbackElements
			};
			return view;
		}
		protected override ITaskActivity UseTaskIntro() {
			return new MockTrialActivityIntro();
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			MockTrialActivityIntroConfig config = new MockTrialActivityIntroConfig() {
				infoViewConfig = new EFMatInfoViewConfig() {
					title = "Mixed",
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
		protected override ITaskView UseTaskIntroView() {
			return new MockTrialActivityIntroView();
		}
		/// <summary>
		/// The intro view gets introViewElements, while the intro activity draws on
		/// mockTrialIntroViewElements through its config.
		/// </summary>
		protected override ITaskViewElements UseTaskIntroViewElements() {
			return _viewElements.introViewElements;
		}
	}
}
