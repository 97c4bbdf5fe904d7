/*
 * Builds the tutorial stage: a tutorial task with zero sequenced trials, no task view and no
 * responder. Its tutorial stimulus and response views are bound to the regular task's stimulus and
 * response view elements. The intro is a mock-trial activity that waits for the "Let's Go!" button
 * rather than continuing after a delay, and it is the only stage intro here given an activity
 * provider.
 */
using TaskPattern;
using EFMat;
using RALNOFEN.Audio;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerTutorialTaskBuilder : EFMatFlankerBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var basebuilder = base.BaseBuilder();

            basebuilder.SetTaskConfig(_taskConfig);

            // Zero trials, as in the splash stage; the task config is passed on without a dataset
            // being set here.
            var trialCount = 0;
            basebuilder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(trialCount));

            return basebuilder;
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatFlankerTutorialTask();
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
            return _viewElements.tutorialViewElements;
        }

        /// <summary>
        /// Needed because the base builder returns null stimulus view elements, and this builder
        /// does not derive from the assessment builder that supplies them.
        /// </summary>
        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.taskViewElements.responseViewElements;
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialActivityIntro();

        }

        /// <summary>
        /// autoContinueAfterDelay false is set only in this intro config, and activityProvider adds
        /// a Flanker mock-trial activity provider alongside the mock trial provider.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig()
                {
                    title = "I'll show you.",
                    body = "Tap on the button that is pointing in the same direction as the middle arrow.",
                    tip = "Try to answer before the arrows go away.",
                    buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.0f,
                activityControlsUFO = true,

                activityViewElements = _viewElements.mockTrialTutorialViewElements,
                mockTrialProvider = new EFMatFlankerMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements),
                activityProvider = new EFMatFlankerMockTrialActivityProvider()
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
