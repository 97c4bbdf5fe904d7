/*
 * Builds the splash stage: a splash task whose algorithm config is sized for zero trials, with no
 * task, stimulus or response view and no responder. The task config is passed on as received,
 * without the dataset and stimulus set that the assessment builder fills in. The intro runs a
 * splash activity over the splash view elements.
 */
using TaskPattern;
using EFMatCongruency;
using RALNOFEN.Audio;
using EFMat;

namespace EFMatFlanker
{
    public class EFMatFlankerSplashTaskBuilder : EFMatFlankerBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var basebuilder = base.BaseBuilder();

            basebuilder.SetTaskConfig(_taskConfig);

            // Zero trials, since this builder sets no dataset to size the sequence from.
            var trialCount = 0;
            basebuilder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(trialCount));

            return basebuilder;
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
            // Uses the tutorial view elements as task view elements, the same ones the tutorial
            // builder uses.
            return _viewElements.tutorialViewElements;
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialSplashActivityIntro();
        }

        /// <summary>
        /// Unlike the other stage intros, this one sets no tip and uses the splash view elements.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig()
                {
                    title = "Flanker",
                    body = "...",
                    buttonLabel = "Let's Go!"
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.0f,
                activityControlsUFO = true,

                activityViewElements = _viewElements.mockTrialSplashViewElements,
                mockTrialProvider = new EFMatFlankerMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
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
