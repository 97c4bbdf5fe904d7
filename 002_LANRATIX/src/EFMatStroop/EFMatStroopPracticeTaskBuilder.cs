/*
 * Builds the practice phase by running the assessment BaseBuilder, whose virtual UseDataset call
 * now picks the "practice" dataset, and then overwriting two of its settings: the sequence length
 * becomes a fixed 3 and the task view config gets false. It also swaps in the practice task, a
 * stimulus view given the practice feedback elements, and an intro with practice wording.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatStroop {
	public class EFMatStroopPracticeTaskBuilder : EFMatStroopAssessmentTaskBuilder {

		protected override GeneralTaskBuilder BaseBuilder() {
			GeneralTaskBuilder result = base.BaseBuilder ();
			// This SetAlgorithmConfig replaces the one the assessment builder sized by dataset
			// count, so the length argument is 3 whatever the practice dataset's Count.
			int n = 3;
			result.SetAlgorithmConfig (UseSimpleSequenceAlgorithmConfig (n));
			result.SetTaskViewConfig (UseTaskViewConfig (false));
			return result;
		}
		override protected EFMatComparison.EFMatComparisonDataset UseDataset(EFMatComparison.EFMatComparisonDataSource dataSource) {
			return dataSource.DatasetWithKey ("practice");
		}

		override protected GeneralTask UseTask() {
			return new EFMatStroopPracticeTask();
		}
		override protected GeneralTaskView UseStimulusView() {
			// The feedback elements are assigned here because each call creates a fresh view.
			EFMatStroopPracticeStimulusView view = new EFMatStroopPracticeStimulusView ();
			view.practiceFeedbackElements = _viewElements.practiceFeedbackElements;
			return view;
		}

		override protected ITaskActivity UseTaskIntro() {
			return new EFMat.MockTrialActivityIntro ();
		}
		/// <summary>
		/// This is the same autoplaying mock-trial intro as in the assessment builder, and only the
		/// title and body differ.
		/// </summary>
		override protected ITaskActivityConfig UseTaskIntroConfig() {
			EFMat.MockTrialActivityIntroConfig conf = new EFMat.MockTrialActivityIntroConfig ();
			conf.infoViewConfig = new EFMat.EFMatInfoViewConfig ();
			conf.infoViewConfig.title = @"Your turn to practice!";
			conf.infoViewConfig.body = @"Pick the side with more animals.";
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
