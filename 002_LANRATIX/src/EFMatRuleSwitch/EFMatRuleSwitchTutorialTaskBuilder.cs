/*
 * Configures the mixed-rule tutorial and is the parent of EFMatRuleSwitchShapeTutorialTaskBuilder.
 * BaseBuilder adds the task config and a simple sequence algorithm config. The task is
 * EFMatRuleSwitchTutorialTask, shown through the tutorial stimulus and response views fed from
 * taskViewElements, with no task view or responder. The intro config is assembled from four
 * virtual hooks, so a subclass changes the mock trial type, text and view elements without
 * touching the config itself.
 */
using UnityEngine;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchTutorialTaskBuilder : EFMatRuleSwitchBaseTaskBuilder {
		protected override GeneralTaskBuilder BaseBuilder() {
			GeneralTaskBuilder builder = base.BaseBuilder();
			builder.SetTaskConfig(_taskConfig);
			int algVariant = 0;
			builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(algVariant));
			return builder;
		}
		protected override GeneralTask UseTask() {
			return new EFMatRuleSwitchTutorialTask();
		}
		protected override GeneralTaskView UseTaskView() {
			return null;
		}
		protected override GeneralTaskView UseStimulusView() {
			return new EFMatTutorialStimulusView();
		}
		protected override GeneralTaskResponseView UseResponseView() {
			return new EFMatTutorialResponseView();
		}
		protected override GeneralTaskResponder UseResponder() {
			return null;
		}
		protected override ITaskViewElements UseTaskViewElements() {
			return _viewElements.tutorialViewElements;
		}
		protected override ITaskViewElements UseStimulusViewElements() {
			return _viewElements.taskViewElements.stimulusViewElements;
		}
		protected override ITaskViewElements UseResponseViewElements() {
			return _viewElements.taskViewElements.responseViewElements;
		}
		protected override ITaskActivity UseTaskIntro() {
			return new MockTrialActivityIntro();
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			// Unlike the practice intros, this config has a button label, turns off
			// autoContinueAfterDelay and adds an EFMatRuleSwitchMockTrialActivityProvider.
			MockTrialActivityIntroConfig config = new MockTrialActivityIntroConfig() {
				infoViewConfig = new EFMatInfoViewConfig() {
					title = TutorialTitle(),
					body = TutorialBody(),
					buttonLabel = "Let's Go!",
					autoContinueAfterDelay = false
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0,
				activityControlsUFO = true,
				activityViewElements = TutorialElements(),
				mockTrialProvider = new EFMatRuleSwitchMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).SetConfig(new EFMatRuleSwitchMockTrialViewConfig() {
					mockTrialType = UseMockTrialType()
				}),
				activityProvider = new EFMatRuleSwitchMockTrialActivityProvider()
			};
			return config;
		}
		protected override ITaskView UseTaskIntroView() {
			return new MockTrialActivityIntroView();
		}
		protected override ITaskViewElements UseTaskIntroViewElements() {
			return _viewElements.introViewElements;
		}
		/// <summary>
		/// The hook defaults below describe the mixed tutorial;
		/// EFMatRuleSwitchShapeTutorialTaskBuilder overrides all four.
		/// </summary>
		protected virtual EFMatRuleSwitchMockTrialViewConfig.MockTrialType UseMockTrialType() {
			return EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Mixed;
		}
		protected virtual string TutorialTitle() {
			return "Tutorial";
		}
		protected virtual string TutorialBody() {
			return "Watch out, the rules will change now! Sometimes you will match by color and other times by shape.";
		}
		/// <summary>
		/// The default view elements are mockTrialTutorialViewElements; the shape tutorial swaps in
		/// mockTrialTutorialShapeViewElements.
		/// </summary>
		protected virtual EFMatTroActivityViewElements TutorialElements() {
			return _viewElements.mockTrialTutorialViewElements;
		}
	}
}
