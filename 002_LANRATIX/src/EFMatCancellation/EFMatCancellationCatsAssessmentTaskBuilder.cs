/*
 * Builds the cats-only assessment task for the cancellation flow. It sets the cats stimulus type
 * on its config before the base builder runs, draws trials from the dataset stored under
 * "catsAssessment", and opens with a mock-trial intro that starts on its own. It differs from the
 * cats practice builder only in the dataset key and the intro wording.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationCatsAssessmentTaskBuilder : EFMatCancellationAssessmentTaskBuilder
    {
        public override ITask BuildTask()
        {
            // Set before calling the base so that anything the base reads from _taskConfig during
            // the build sees the cats type.
            _taskConfig.stimType = EFMatCancellationTaskConfig.StimType.Cats;

            return base.BuildTask();
        }

        protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
        {
            return dataSource.DatasetWithKey("catsAssessment");
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // The intro starts itself with no delay, and its mock trial gets the Cats mock type so
            // the demonstration matches the cats stimuli of the trials.
            return new EFMat.MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatCancellationInfoViewConfig()
                {
                    title = "Cats",
                    body = "From left to right, tap on the matching cats. Be fast and accurate.",
                    buttonLabel = "",
                    isDog = false,
                    isCat = true,
                    helpTest = "Select cats like this",
                },
                waitForClickToBegin = false,

                autoPlayDelay = 0f,

                activityControlsUFO = true,

                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatCancellationMockTrialProvider()
                                     .SetViewElements(_viewElements.mockTrialViewElements)
                                     .SetConfig(new EFMatCancellationMockTrialViewConfig { mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.Cats }),
                activityProvider = new EFMatCancellationMockTrialActivityProvider()
                                     .SelectActivityID("mock")
            };
        }
    }
}
