/*
 * Builds the assessment phase of the Stroop comparison task. BaseBuilder takes the builder
 * prepared by the parent classes and stores the data source, the "assessment" dataset and the
 * "basic" stimulus set on the shared task config. It then sets the item configurator, a sequence
 * config sized to the dataset, and a task view config. The other overrides pick the view elements
 * and an intro that plays a mock trial with no button and no delay. The practice builder derives
 * from this class and reuses BaseBuilder, so the dataset comes from whichever UseDataset override
 * is in effect.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatStroop {
	public class EFMatStroopAssessmentTaskBuilder : EFMatStroopBaseTaskBuilder {

		protected override GeneralTaskBuilder BaseBuilder() {
			GeneralTaskBuilder result = base.BaseBuilder ();
			// Data source and dataset go onto _taskConfig before SetTaskConfig and before the item
			// configurator and algorithm steps read _taskConfig.dataset; moving them later would
			// make those steps read whatever dataset the config held before.
			_taskConfig.dataSource = _dataSource;
			_taskConfig.dataset = UseDataset (_taskConfig.dataSource);
			string stimulusSetKey = "basic";
			_taskConfig.stimulusSet = _dataSource.StimulusSetWithKey (stimulusSetKey);
			result.SetTaskConfig (_taskConfig);
			string itemConfiguratorKey = "";
			result.SetItemConfigurator (ItemConfiguratorWithKey (itemConfiguratorKey));
			result.SetItemConfiguratorConfig (ItemConfiguratorConfig (_taskConfig.dataset));
			// The sequence length here is the dataset's item count; the practice builder replaces
			// it with a fixed 3.
			int n = _taskConfig.dataset.Count;
			result.SetAlgorithmConfig (UseSimpleSequenceAlgorithmConfig (n));
			result.SetTaskViewConfig (UseTaskViewConfig (true));
			return result;
		}

		override protected EFMatComparison.EFMatComparisonDataset UseDataset(EFMatComparison.EFMatComparisonDataSource dataSource) {
			return dataSource.DatasetWithKey ("assessment");
		}

		override protected ITaskViewElements UseTaskViewElements() {
			return _viewElements.taskViewElements;
		}
		/// <summary>
		/// Overrides the parent builder, which returns null, so the assessment stimulus view gets
		/// real elements.
		/// </summary>
		override protected ITaskViewElements UseStimulusViewElements() {
			return _viewElements.taskViewElements.stimulusViewElements;
		}
		override protected ITaskViewElements UseResponseViewElements() {
			return _viewElements.taskViewElements.responseViewElements;
		}

		override protected ITaskActivity UseTaskIntro() {
			return new EFMat.MockTrialActivityIntro ();
		}
		/// <summary>
		/// The intro has an empty button label, waitForClickToBegin false and a zero delay, and it
		/// carries its own mock-trial provider.
		/// </summary>
		override protected ITaskActivityConfig UseTaskIntroConfig() {
			EFMat.MockTrialActivityIntroConfig conf = new EFMat.MockTrialActivityIntroConfig ();
			conf.infoViewConfig = new EFMat.EFMatInfoViewConfig ();
			conf.infoViewConfig.title = @"Pick the side with more animals.";
			conf.infoViewConfig.body = @"Be fast and accurate.";
			conf.infoViewConfig.buttonLabel = "";
			conf.waitForClickToBegin = false;
			conf.autoPlayDelay = 0f;
			conf.activityControlsUFO = true;
			conf.activityViewElements = _viewElements.mockTrialIntroViewElements;
            conf.mockTrialProvider = new EFMatStroopMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements);
			return conf;
		}
		override protected ITaskView UseTaskIntroView() {
			return new EFMat.MockTrialActivityIntroView ();
		}
		override protected ITaskViewElements UseTaskIntroViewElements() {
			return _viewElements.introViewElements;
		}

	}
}
