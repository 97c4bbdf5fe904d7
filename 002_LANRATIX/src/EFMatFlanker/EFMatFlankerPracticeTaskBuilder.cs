/*
 * Reuses the assessment builder's setup with the "practice" dataset, a practice task, a practice
 * response view and a stimulus view given the practice feedback elements. Because UseDataset is
 * virtual, the inherited BaseBuilder already loads the practice dataset and its stimulus set. The
 * intro matches the assessment intro except for the title.
 */
using TaskPattern;
using EFMatCongruency;
using EFMat;

namespace EFMatFlanker
{
    public class EFMatFlankerPracticeTaskBuilder : EFMatFlankerAssessmentTaskBuilder
    {
        /// <summary>
        /// Runs after the inherited BaseBuilder, so _taskConfig.dataset is already the practice
        /// dataset and the sequence length equals its item count.
        /// </summary>
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var basebuilder = base.BaseBuilder();

            var trialCount = _taskConfig.dataset.Count;
            basebuilder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(trialCount));

            return basebuilder;
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatFlankerPracticeTask();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatFlankerPracticeResponseView();
        }

        /// <summary>
        /// The remedial builder inherits this override, so it also draws its trials from the
        /// "practice" dataset.
        /// </summary>
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruency.EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("practice");
        }

        protected override GeneralTaskView UseStimulusView()
        {
            // Remedial builds inherit this view, so they also receive practiceFeedbackElements
            // from the shared view elements.
            return new EFMatFlankerPracticeStimulusView { practiceFeedbackElements = _viewElements.practiceFeedbackElements };
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig()
                {
                    title = "Your turn to practice!",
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
