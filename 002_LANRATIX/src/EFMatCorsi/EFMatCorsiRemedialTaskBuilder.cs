/*
 * Builds the Corsi remedial task. It reuses the practice BuildTask, stimulus view and intro type,
 * and changes only the task class, the dataset key "Remedial" and the intro text.
 */
using TaskPattern;
using EFMat;

namespace EFMatCorsi
{
    public class EFMatCorsiRemedialTaskBuilder : EFMatCorsiPracticeTaskBuilder
    {
		protected override GeneralTask UseTask()
		{
			return new EFMatCorsiRemedialTask();
		}

		protected override EFMatCorsiDataset UseDataset(EFMatCorsiDataSource dataSource)
		{
			return dataSource.DatasetWithKey("Remedial");
		}

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
			var infoViewConfig = new EFMatInfoViewConfig();
			infoViewConfig.title = "Let’s try this again";
			// Only the wording differs from the practice intro; the mock trial provider and view
			// elements are the same.
			infoViewConfig.body = "Remember, you want to select the aliens in the order they appear";
			infoViewConfig.buttonLabel = "";
			var config = new MockTrialActivityIntroConfig();
			config.infoViewConfig = infoViewConfig;
			config.waitForClickToBegin = false;
			config.autoPlayDelay = 0f;
			config.activityControlsUFO = true;
			config.activityViewElements = _viewElements.mockTrialIntroViewElements;
			config.mockTrialProvider = new EFMatCorsiMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements);
			return config;
        }
    }
}
