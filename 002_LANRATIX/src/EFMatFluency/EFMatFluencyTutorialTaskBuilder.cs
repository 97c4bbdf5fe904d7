/*
 * Builds the tutorial version of the fluency task by overriding the base builder's factory hooks.
 * BaseBuilder starts from the base builder and applies the shared task config and a
 * simple-sequence algorithm config. The other hooks supply tutorial task, stimulus and response
 * views, and draw view elements from the shared _viewElements container. The intro is a mock-trial
 * activity whose config brings together an info panel, mock-trial providers and their view
 * elements.
 */
using EFMat;
using TaskPattern;

namespace EFMatFluency
{
	public class EFMatFluencyTutorialTaskBuilder : EFMatFluencyBaseTaskBuilder
	{
        protected override GeneralTaskBuilder BaseBuilder ()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetTaskConfig ( _taskConfig );

            // Zero is passed directly to the simple-sequence algorithm config rather than taken
            // from the task config.
            int trialCount = 0;
            builder.SetAlgorithmConfig ( UseSimpleSequenceAlgorithmConfig( trialCount ));
            return builder;
        }


	    protected override GeneralTask UseTask()
	    {
	        return new EFMatFluencyTutorialTask();
	    }

        protected override GeneralTaskView UseTaskView()
        {
            return null;
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatFluencyTutorialStimulusView();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatFluencyTutorialResponseView();
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskViewElements()
	    {
	        // The task-level elements come from the tutorial set, but the stimulus and response
	        // elements below come from the regular task set, so the tutorial reuses the task's
	        // stimulus and response elements.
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

	    protected override ITaskActivity UseTaskIntro()
	    {
	        return new MockTrialActivityIntro();
	    }

        protected override ITaskActivityConfig UseTaskIntroConfig()
	    {
            // The intro starts without waiting for a click and with no autoplay delay. The
            // mock-trial provider gets the mock-trial elements, while the activity itself uses the
            // tutorial-specific mock-trial elements.
            return new MockTrialActivityIntroConfig ()
            {
                infoViewConfig = new EFMatInfoViewConfig ()
                {
                    title = "Quickly solve problems.", 
                    body = "\nI'll show you.", 
                    buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false,
                },
                waitForClickToBegin = false, 
                autoPlayDelay = 0, 
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialTutorialViewElements,
                mockTrialProvider = new EFMatFluencyMockTrialProvider ().SetViewElements(_viewElements.mockTrialViewElements),
                activityProvider = new EFMatFluencyMockTrialActivityProvider()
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
