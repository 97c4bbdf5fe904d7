/*
 * Builds the remedial run. It keeps the practice setup (practice dataset, no progress, the
 * practice stimulus view) but uses its own task class and a retry heading in the intro. The mock
 * trial type still follows the number set label.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMat;
using TaskPattern;
using EFMatComparison;
using Factory = EFMatComparison.EFMatComparisonRuleFactory;
using TabletopDirector;
using DirectedSceneConfiguration = TabletopDirector.DirectedScene.DirectedSceneConfiguration;
using DirectedSceneConfigurationProvider = TabletopDirector.DirectedScene.DirectedSceneConfigurationProvider;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeRemedialTaskBuilder : EFMatMagnitudePracticeTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new EFMatMagnitudeRemedialTask();
        }
        /// <summary>
        /// Only the title and the missing tip differ from the practice intro; the timing and view
        /// elements are the same.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Let’s try this again",
                    body = "Pick the larger number.",
                    buttonLabel = ""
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
    }
}
