/*
 * Practice stage builder. It reuses the assessment setup but swaps in a practice dataset, the
 * practice task and practice response view. It also turns the progress display off and shows an
 * intro with a practice title.
 */
using EFMat;
using UnityEngine;

namespace EFMatNumberLine
{
    using TaskPattern;

    public class EFMatNumberLinePracticeTaskBuilder : EFMatNumberLineAssessmentTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();

            // By this point _taskConfig.dataset already holds the practice dataset, because
            // base.BaseBuilder called the overridden UseDataset.
            var sequenceLength = this._taskConfig.dataset.Count;
            builder.SetAlgorithmConfig(this.UseSimpleSequenceAlgorithmConfig(sequenceLength));

            // Passing false overrides the progress display that the assessment setup enabled.
            builder.SetTaskViewConfig(UseTaskViewConfig(false));

            return builder;
        }

        protected override EFMatNumberLineDataset UseDataset(EFMatNumberLineDataSource dataSource)
        {
            // The key follows the label's enum name with no fallback: NumberSetLabel.Fractions1
            // gives "Practice_Fractions1".
            return dataSource.DatasetWithKey($"Practice_{this._taskConfig.numberSetLabel.ToString()}");
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatNumberLinePracticeTask();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatNumberLinePracticeResponseView();
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Your turn to practice!",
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

        protected override ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return this._viewElements.introViewElements;
        }
    }
}
