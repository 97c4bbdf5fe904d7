/*
 * Color-only assessment. It reuses the mixed assessment build but loads the color dataset, and its
 * intro shows a color instruction with a Colors mock trial. Everything else, including views,
 * stimulus set lookup and algorithm sizing, comes from EFMatRuleSwitchAssessmentTaskBuilder.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchColorAssessmentTaskBuilder : EFMatRuleSwitchAssessmentTaskBuilder
    {
        /// <summary>
        /// Replaces the mixed dataset key. The parent's BaseBuilder calls this, so the dataset
        /// count and algorithm size follow the color dataset.
        /// </summary>
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("color_assessment");
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            var config = new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Your turn!",
                    body = "Tap on the matching color. Be fast and accurate.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
            };
            // Same provider setup as the mixed intro, except the mock trial type is Colors.
            config.mockTrialProvider = new EFMatRuleSwitchMockTrialProvider();
            (config.mockTrialProvider as EFMatRuleSwitchMockTrialProvider).SetViewElements(_viewElements
                .mockTrialViewElements);
            (config.mockTrialProvider as EFMatRuleSwitchMockTrialProvider).SetConfig(
                new EFMatRuleSwitchMockTrialViewConfig
                {
                    mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Colors,
                });
            return config;
        }
    }
}
