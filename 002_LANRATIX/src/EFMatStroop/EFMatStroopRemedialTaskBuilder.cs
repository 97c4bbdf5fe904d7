/*
 * Builds the remedial phase, which inherits everything from the practice builder, including the
 * practice dataset and the 3-item sequence, and changes only the task class and the intro text.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatStroop {
	public class EFMatStroopRemedialTaskBuilder : EFMatStroopPracticeTaskBuilder {

		override protected GeneralTask UseTask() {
			return new EFMatStroopRemedialTask();
		}

		/// <summary>
		/// The whole config is built anew because each call returns a new object; only the wording
		/// differs from practice.
		/// </summary>
		override protected ITaskActivityConfig UseTaskIntroConfig() {
			EFMat.MockTrialActivityIntroConfig conf = new EFMat.MockTrialActivityIntroConfig ();
			conf.infoViewConfig = new EFMat.EFMatInfoViewConfig ();
			conf.infoViewConfig.title = @"Let’s try this again";
			conf.infoViewConfig.body = @"Remember, tap on the side with more animals.";
			conf.infoViewConfig.buttonLabel = "";
			conf.waitForClickToBegin = false;
			conf.autoPlayDelay = 0f;
			conf.activityControlsUFO = true;
			conf.activityViewElements = _viewElements.mockTrialIntroViewElements;
			conf.mockTrialProvider = new EFMatStroopMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements);
			return conf;
		}

	}
}
