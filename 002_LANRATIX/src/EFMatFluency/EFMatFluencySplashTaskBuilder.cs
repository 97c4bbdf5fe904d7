/*
 * Configures the opening splash task: a task with no trials and no task, stimulus, response or
 * responder views. What the user sees comes only from the splash intro activity, its config and
 * its view. Those use the splash and mock-trial view elements from the shared view elements.
 */
using EFMat;
using TaskPattern;

namespace EFMatFluency
{
	public class EFMatFluencySplashTaskBuilder : EFMatFluencyBaseTaskBuilder
	{
        /// <summary>
        /// This extends the base builder by adding the task config and a simple sequence algorithm.
        /// </summary>
        protected override GeneralTaskBuilder BaseBuilder ()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetTaskConfig ( _taskConfig );

            // A trial count of 0 gives the sequence no trials, so the task consists of the intro
            // alone.
            int trialCount = 0;
            builder.SetAlgorithmConfig ( UseSimpleSequenceAlgorithmConfig( trialCount ));
            return builder;
        }


	    protected override GeneralTask UseTask()
	    {
	        return new EFMatSplashTask();
	    }

        /// <summary>
        /// Null views here and in the next three methods mean no trial UI is built for the splash.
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
	        // Even without a task view, the tutorial view elements are still handed to the
	        // builder.
	        return _viewElements.tutorialViewElements;
	    }

	    protected override ITaskActivity UseTaskIntro()
	    {
	        // The splash-specific intro activity is what uses the config returned below.
	        return new MockTrialSplashActivityIntro();
	    }

	    protected override ITaskActivityConfig UseTaskIntroConfig()
	    {
            // This intro shows the info text with a "Let's Go!" label, but with
            // waitForClickToBegin false and no delay it does not wait for a click to begin.
            return new MockTrialActivityIntroConfig ()
            {
                infoViewConfig = new EFMatInfoViewConfig ()
                {
                    title = "Math Challenge",
                    body = "Solve math problems.",
                    buttonLabel = "Let's Go!"
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialSplashViewElements,
                mockTrialProvider = new EFMatFluencyMockTrialProvider ().SetViewElements(_viewElements.mockTrialViewElements)
            };
	    }

        protected override ITaskView UseTaskIntroView()
        {
            // A mock-trial intro view shows the intro; its elements come from introViewElements
            // below.
            return new MockTrialActivityIntroView();
        }


        protected override ITaskViewElements UseTaskIntroViewElements()
	    {
	        // The intro view uses the same introViewElements as the tutorial and task-only
	        // builders.
	        return _viewElements.introViewElements;
	    }
	}
}
