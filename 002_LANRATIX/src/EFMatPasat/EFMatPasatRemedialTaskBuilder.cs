/*
 * Repeats the practice block as a remedial run. Everything, including the "Practice" dataset,
 * comes from EFMatPasatPracticeTaskBuilder; only the task object and the intro's title differ.
 */
using TaskPattern;
using UnityEngine;
using EFMat;

namespace EFMatPasat {
	public class EFMatPasatRemedialTaskBuilder : EFMatPasatPracticeTaskBuilder {
        protected override GeneralTask UseTask() {
            return new EFMatPasatRemedialTask();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig() {
            // This copy replaces the practice intro config wholesale, so the two must be kept in
            // step.
            return new MockTrialActivityIntroConfig() {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Let’s try this again",    
                    body = "Quickly solve sums. One of the numbers will always be hidden.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatPasatMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };
        }
    }
}
