/*
 * Builds the assessment task without an intro activity and with a task-only view. Its trials come
 * from the "assessment" dataset, which is random, fixed or combined depending on the data source
 * config. An intro config, view and view elements are still supplied.
 */
using EFMat;
using TaskPattern;

namespace EFMatFluency
{
	public class EFMatFluencyTaskOnlyTaskBuilder : EFMatFluencyAssessmentTaskBuilder
    {

        /// <summary>
        /// This view replaces the assessment builder's task view; all other assessment steps come
        /// from the parent builder.
        /// </summary>
        protected override GeneralTaskView UseTaskView()
        {
            return new EFMatFluencyTaskOnlyView();
        }


        protected override EFMatFluencyDataset UseDataset(EFMatFluencyDataSource dataSource)
        {
            // The key must match the one EFMatFluencyDataSource registers, or DatasetWithKey
            // throws.
            return dataSource.DatasetWithKey( "assessment" );
        }

	    protected override ITaskActivity UseTaskIntro()
	    {
	        // A null intro activity means no intro activity object is created for this task.
	        return null;
	    }

        protected override ITaskActivityConfig UseTaskIntroConfig()
	    {
	        // The text matches the tutorial intro, and an activity provider is added beside the
	        // mock-trial provider; autoContinueAfterDelay is false.
	        return new MockTrialActivityIntroConfig()
	        {
	            infoViewConfig = new EFMatInfoViewConfig()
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
	            mockTrialProvider = new EFMatFluencyMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements),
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
