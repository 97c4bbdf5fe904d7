/*
 * Builds the opening splash of the summing task, which runs no trials. BaseBuilder sets the task
 * config and a simple sequence of zero trials. The view, stimulus, response and responder
 * factories return null. The content comes from the intro activity config, shown with the splash
 * mock trial elements and a "Let's Go!" button.
 */
using TaskPattern;
using UnityEngine;
using EFMat;

namespace EFMatPasat {
	public class EFMatPasatSplashTaskBuilder : EFMatPasatBaseTaskBuilder {
        protected override GeneralTaskBuilder BaseBuilder() {
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetTaskConfig(_taskConfig);

            // With zero trials only the intro is left to show. Unlike the practice builder, no
            // dataset or item configurator is set.
            int numTrials = 0;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(numTrials));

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
            // This title is the same name the summary logger reports as FrontEndName, so change
            // the two together.
            return new MockTrialActivityIntroConfig() {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Just Keep Summing",
                    body = "Quickly solve sums. One of the numbers will always be hidden.",
                    buttonLabel = "Let's Go!"
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialSplashViewElements,
                mockTrialProvider = new EFMatPasatMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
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
