/*
 * Builds the Corsi tutorial task on top of the base Corsi builder. It supplies a tutorial task,
 * tutorial stimulus and response views, no task view and no responder, and reuses the standard
 * Corsi stimulus and response view elements. Its intro is a mock-trial activity configured with an
 * info panel, Corsi mock-trial providers and the mock-trial view elements.
 */
using EFMat;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTutorialTaskBuilder : EFMatCorsiBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetTaskConfig(_taskConfig);
            // The tutorial always uses sequence list 0 through the simple sequence algorithm
            // config.
            var sequenceListNumber = 0;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(sequenceListNumber));
            return builder;
        }

        protected override GeneralTask UseTask() {
            return new EFMatCorsiTutorialTask();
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
            // The tutorial panel serves as the task view elements, while the stimulus and response
            // views reuse the regular Corsi task's elements.
            return _viewElements.tutorialViewElements;
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.taskViewElements.responseViewElements;
        }

        protected override ITaskActivity UseTaskIntro() {
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // The mock-trial provider is given the mock-trial views, and the activity provider
            // takes the complex flag from the task config.
            var provider = new EFMatCorsiMockTrialProvider();
            provider.SetViewElements(_viewElements.mockTrialViewElements);

            var activityProvider = new EFMatCorsiMockTrialActivityProvider();
            activityProvider.isComplex = _taskConfig.isComplex;

            // The intro uses two view element sets: mockTrialTutorialViewElements for the activity
            // here, and introViewElements returned by UseTaskIntroViewElements.
            return new MockTrialActivityIntroConfig() {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Repeat the order in which aliens appear.",
                    body = "I'll show you.",
                    buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false,
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialTutorialViewElements,
                mockTrialProvider = provider,
                activityProvider = activityProvider,
            };
        }

        protected override ITaskView UseTaskIntroView() {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }
    }
}
