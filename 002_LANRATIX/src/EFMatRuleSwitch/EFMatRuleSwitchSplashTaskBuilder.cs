/*
 * Configures the opening splash step. BaseBuilder adds the task config and a simple sequence
 * algorithm config to the base builder, and UseTask supplies EFMatSplashTask. The task, stimulus
 * and response views and the responder are all returned as null. Besides the task, it supplies
 * tutorialViewElements as the task view elements and an intro. The intro is made of
 * MockTrialSplashActivityIntro, a config using the splash view elements with a "Let's Go!" button,
 * MockTrialActivityIntroView and introViewElements.
 */
using UnityEngine;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchSplashTaskBuilder : EFMatRuleSwitchBaseTaskBuilder {
		protected override GeneralTaskBuilder BaseBuilder() {
			GeneralTaskBuilder builder = base.BaseBuilder();
			builder.SetTaskConfig(_taskConfig);
			int algVariant = 0;
			builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(algVariant));
			return builder;
		}
		protected override GeneralTask UseTask() {
			return new EFMatSplashTask();
		}
		protected override GeneralTaskView UseTaskView() {
			return null;
		}
		protected override GeneralTaskView UseStimulusView() {
			return null;
		}
		protected override GeneralTaskResponseView UseResponseView() {
			return null;
		}
		protected override GeneralTaskResponder UseResponder() {
			return null;
		}
		protected override ITaskViewElements UseTaskViewElements() {
			return _viewElements.tutorialViewElements;
		}
		protected override ITaskActivity UseTaskIntro() {
			return new MockTrialSplashActivityIntro();
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			// Unlike the other intro configs in these builders, the mock trial provider gets view
			// elements but no SetConfig call, so no MockTrialType is set here.
			MockTrialActivityIntroConfig config = new MockTrialActivityIntroConfig() {
				infoViewConfig = new EFMatInfoViewConfig() {
					title = "RuleSwitch",
					body = "...",
					buttonLabel = "Let's Go!"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialSplashViewElements,
				mockTrialProvider = new EFMatRuleSwitchMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
			};
			return config;
		}
		protected override ITaskView UseTaskIntroView() {
			return new MockTrialActivityIntroView();
		}
		protected override ITaskViewElements UseTaskIntroViewElements() {
			return _viewElements.introViewElements;
		}
	}
}
