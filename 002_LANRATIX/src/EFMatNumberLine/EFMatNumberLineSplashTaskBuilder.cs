/*
 * Builds the opening splash stage. It derives straight from the base builder, passes the config on
 * without choosing a dataset, and sets an empty sequence. It supplies the splash task, tutorial
 * stimulus and response views, tutorial view elements and a splash mock-trial intro. It provides
 * no task view and no responder.
 */
using UnityEngine;
using EFMat;

namespace EFMatNumberLine
{
    using TaskPattern;

    public class EFMatNumberLineSplashTaskBuilder : EFMatNumberLineBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();

            builder.SetTaskConfig(this._taskConfig);

            // With a length of 0, SimpleSequenceAlgorithm.IsDone compares index 0 against 0 and
            // returns true from the start.
            var sequenceLength = 0;
            builder.SetAlgorithmConfig(this.UseSimpleSequenceAlgorithmConfig(sequenceLength));
            builder.SetTaskViewConfig(UseTaskViewConfig(false));

            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatSplashTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return null;
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatTutorialStimulusView();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatTutorialResponseView();
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return this._viewElements.tutorialViewElements;
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            // The stimulus and response elements are the same ones the assessment stage uses,
            // while the top-level elements are the tutorial ones.
            return this._viewElements.taskViewElements.stimulusViewElements;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return this._viewElements.taskViewElements.responseViewElements;
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialSplashActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // Unlike the other stages' intros, this one uses the splash view elements and a "Let's
            // Go!" button label.
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Mark the Spot",
                    body = "Drag the number to its spot on the line.",
                    buttonLabel = "Let's Go!"
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = this._viewElements.mockTrialSplashViewElements,
	            mockTrialProvider = new EFMatNumberLineMockTrialProvider().SetViewElements(this._viewElements.mockTrialViewElements)
            };
        }

        protected override ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return this._viewElements.introViewElements;
        }
    }
}
