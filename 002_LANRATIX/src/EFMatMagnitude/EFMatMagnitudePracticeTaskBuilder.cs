/*
 * Builds the practice run of the magnitude task. It reuses the assessment setup but draws from a
 * practice dataset, hides progress and uses the practice task. Its stimulus view carries the
 * practice feedback elements, and its intro has its own text plus a tip. The remedial builder
 * derives from it.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMat;
using TaskPattern;
using EFMatComparison;
using Factory = EFMatComparison.EFMatComparisonRuleFactory;

namespace EFMatMagnitude
{
    public class EFMatMagnitudePracticeTaskBuilder : EFMatMagnitudeAssessmentTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            // base.BaseBuilder calls the virtual UseDataset, so _taskConfig.dataset already holds
            // the practice dataset when its Count is read below.
            GeneralTaskBuilder builder = base.BaseBuilder();

            int trialCount = _taskConfig.dataset.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(trialCount));

            // Replaces the view config set by the assessment builder with one that hides progress.
            builder.SetTaskViewConfig(UseTaskViewConfig(includeProgess: false));

            return builder;
        }

        protected override EFMatComparisonDataset UseDataset(EFMatComparisonDataSource dataSource)
        {
            // The key is "Practice_" plus the enum name, e.g. Fractions2 gives
            // "Practice_Fractions2".
            return dataSource.DatasetWithKey("Practice_"+_taskConfig.numberSetLabel.ToString());
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatMagnitudePracticeTask();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            // The feedback elements come from the shared view elements and are assigned when the
            // view is constructed.
            return new EFMatMagnitudePracticeStimulusView
            {
                practiceFeedbackElements = _viewElements.practiceFeedbackElements
            };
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
                    body = "Pick the larger number.",
                    tip = "Be fast and accurate.",
                    buttonLabel = "",
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatMagnitudeMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatMagnitudeMockTrialViewConfig
                {
                    mockTrialType = UseMockTrialType()
                })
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
