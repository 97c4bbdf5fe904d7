/*
 * Builds the tutorial step of the magnitude sequence as a zero-trial task whose content is its
 * intro. That intro is a mock-trial activity that waits on a button instead of continuing after a
 * delay, and it gets an extra activity provider. The views and responder are null because no
 * scored trials are set up.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMat;
using TaskPattern;
using EFMatComparison;
using Factory = EFMatComparison.EFMatComparisonRuleFactory;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeTutorialTaskBuilder : EFMatMagnitudeBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();

            // Task config
            builder.SetTaskConfig(_taskConfig);

            // Zero trials, and no dataset is chosen for the tutorial.
            int trialCount = 0;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(trialCount));

            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatMagnitudeTutorialTask();
        }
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
            // The tutorial elements serve as the task view elements; the splash builder uses the
            // same ones.
            return _viewElements.tutorialViewElements;
        }
        protected override ITaskActivity UseTaskIntro()
        {

            return new MockTrialActivityIntro();
        }
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // Unlike the other intros, autoContinueAfterDelay is false and activityProvider is
            // set; the activity uses the tutorial view elements.
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Pick the larger number.",
                    body = "I’ll show you.",
                    buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialTutorialViewElements,
                mockTrialProvider = new EFMatMagnitudeMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatMagnitudeMockTrialViewConfig
                {
                    mockTrialType = UseMockTrialType()
                }),
                activityProvider = new EFMatMagnitudeMockTrialActivityProvider()
            };
        }
        /// <summary>
        /// WholeNumbers maps to the whole-number mock trial and every other label maps to
        /// Fractions, the same rule as the base builder's method.
        /// </summary>
        protected virtual EFMatMagnitudeMockTrialViewConfig.MockTrialType UseMockTrialType()
        {
            if (_taskConfig.numberSetLabel == EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers)
            {
                return EFMatMagnitudeMockTrialViewConfig.MockTrialType.Whole;
            }
            return EFMatMagnitudeMockTrialViewConfig.MockTrialType.Fractions;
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
