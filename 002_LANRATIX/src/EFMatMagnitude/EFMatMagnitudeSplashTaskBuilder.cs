/*
 * Builds the opening splash of the magnitude sequence as a task with no trials. It sets a
 * zero-length sequence and supplies no task view, stimulus view, response view or responder. All
 * of its content comes from a splash intro activity that shows the title, the instruction and a
 * start button alongside a mock trial.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMat;
using TaskPattern;
using EFMatComparison;
using Factory = EFMatComparison.EFMatComparisonRuleFactory;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeSplashTaskBuilder : EFMatMagnitudeBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();

            // Task config
            builder.SetTaskConfig(_taskConfig);

            // Zero trials, and no dataset is selected by this builder.
            int trialCount = 0;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(trialCount));

            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatSplashTask();
        }
        /// <summary>
        /// The null views and null responder fit the zero-trial setup: nothing is presented or
        /// answered outside the intro.
        /// </summary>
        protected override GeneralTaskView UseTaskView()
        {
            return null;
        }
        protected override GeneralTaskView UseStimulusView()
        {
            return null;
        }
        protected override GeneralTaskResponseView UseResponseView()
        {
            return null;
        }
        protected override GeneralTaskResponder UseResponder()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            // The tutorial elements are reused as the task view elements.
            return _viewElements.tutorialViewElements;
        }
        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialSplashActivityIntro();
        }
        /// <summary>
        /// Uses the splash view elements instead of the mock-trial intro elements, and shares its
        /// button label with the tutorial intro.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Dare 2 Compare",
                    body = "Pick the larger number.",
                    buttonLabel = "Let's Go!"
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialSplashViewElements,
                mockTrialProvider = new EFMatMagnitudeMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatMagnitudeMockTrialViewConfig
                {
                    mockTrialType = UseMockTrialType()
                })
            };
        }
        protected override ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }
        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }
    }
}
