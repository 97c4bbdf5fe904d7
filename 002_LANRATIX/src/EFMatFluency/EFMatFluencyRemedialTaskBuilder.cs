/*
 * A remedial variant of the practice task builder. It keeps the practice setup but swaps in the
 * remedial task and a retry intro that starts on its own, with no button label and no delay.
 */
using TaskPattern;

namespace EFMatFluency
{
	public class EFMatFluencyRemedialTaskBuilder : EFMatFluencyPracticeTaskBuilder
	{
	    protected override GeneralTask UseTask()
	    {
	        // This is the only change to the task itself; all other builder steps come from the
	        // practice builder.
	        return new EFMatFluencyRemedialTask();
	    }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // With waitForClickToBegin false and autoPlayDelay 0, the mock-trial intro runs at
            // once using the intro and mock-trial view elements.
            return new EFMat.MockTrialActivityIntroConfig ()
            {
                infoViewConfig = new EFMat.EFMatInfoViewConfig ()
                {
                    title = "Let’s try this again",
                    body = "Quickly solve problems.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatFluencyMockTrialProvider ().SetViewElements (_viewElements.mockTrialViewElements)
            };
        }

	}
}
