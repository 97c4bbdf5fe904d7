/*
 * Builds the remedial stage as the practice stage with a remedial task and a retry title on the
 * intro. Dataset, views, algorithm sizing and intro view all come from the practice builder.
 */
using EFMat;
using TaskPattern;

namespace EFMatFlanker
{
    public class EFMatFlankerRemedialTaskBuilder : EFMatFlankerPracticeTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new EFMatFlankerRemedialTask();
        }

        /// <summary>
        /// Matches the practice intro config field for field except for the title.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            var config = new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig()
                {
                    title = "Let’s try this again",
                    body = "Tap on the button that is pointing in the same direction as the middle arrow.",
                    tip = "Try to answer before the arrows go away.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.0f,
                activityControlsUFO = true,

                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatFlankerMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };

            return config;
        }
    }
}
