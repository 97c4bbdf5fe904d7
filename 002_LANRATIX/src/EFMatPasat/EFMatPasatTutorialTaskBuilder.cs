/*
 * Configures a tutorial run of the PASAT task by overriding the base task builder's factory hooks.
 * It starts from the base builder, applies the task config and a simple-sequence algorithm with a
 * trial count of zero, and then returns tutorial-specific task, stimulus and response views. It
 * returns null for the task view and the responder. Its intro is a mock-trial activity that shows
 * an info panel and draws mock trials from PASAT-specific providers.
 */
using TaskPattern;
using UnityEngine;
using EFMat;
using EFMatPasat;

namespace EFMatPasat {
	public class EFMatPasatTutorialTaskBuilder : EFMatPasatBaseTaskBuilder {
        protected override GeneralTaskBuilder BaseBuilder() {
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetTaskConfig(_taskConfig);

            // The trial count handed to the simple-sequence algorithm config is fixed at zero
            // here.
            int numTrials = 0;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(numTrials));

            return builder;
        }

        protected override GeneralTask UseTask() {
            return new EFMatPasatTutorialTask();
        }

        protected override GeneralTaskView UseTaskView() {
            return null;
        }

        protected override GeneralTaskView UseStimulusView() {
            return new EFMatPasatTutorialStimulusView();
        }

        protected override GeneralTaskResponseView UseResponseView() {
            return new EFMatPasatTutorialResponseView();
        }

        protected override GeneralTaskResponder UseResponder() {
            return null;
        }
        
        /// <summary>
        /// Only the task view elements are tutorial-specific; stimulus and response reuse the main
        /// task's elements, so changes to those element sets affect both runs.
        /// </summary>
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
            // The activity view and the mock trials get separate element sets:
            // mockTrialTutorialViewElements and mockTrialViewElements.
            return new MockTrialActivityIntroConfig() {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Quickly solve sums. One of the numbers will always be hidden.",
                    body = "\nI'll show you.",
                    buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialTutorialViewElements,
                mockTrialProvider = new EFMatPasatMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements),
                activityProvider = new EFMatPasatMockTrialActivityProvider()
            };
        }

        protected override ITaskView UseTaskIntroView() {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements() {
            return _viewElements.introViewElements;
        }
    }
}
