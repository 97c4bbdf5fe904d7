/*
 * Remedial stage builder. It inherits the practice setup, including the progress display being
 * off, and changes only the task type, the dataset key prefix and the intro title.
 */
using EFMat;
using UnityEngine;

namespace EFMatNumberLine
{
    public class EFMatNumberLineRemedialTaskBuilder : EFMatNumberLinePracticeTaskBuilder
    {
        protected override TaskPattern.GeneralTask UseTask()
        {
            return new EFMatNumberLineRemedialTask();
        }

        protected override EFMatNumberLineDataset UseDataset(EFMatNumberLineDataSource dataSource)
        {
            // This uses the same scheme as practice with a Remedial_ prefix, so WholeNumbers gives
            // "Remedial_WholeNumbers". The inherited BaseBuilder reads the dataset through this
            // override.
            return dataSource.DatasetWithKey($"Remedial_{this._taskConfig.numberSetLabel.ToString()}");
        }

        protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Let’s try this again",
                    body = "Drag the number to its spot on the line.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = this._viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatNumberLineMockTrialProvider().SetViewElements(this._viewElements.mockTrialViewElements)
            };
        }
    }
}
