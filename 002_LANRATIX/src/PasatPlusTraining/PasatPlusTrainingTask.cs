/*
 * Adapts the general task controller to the addition training. Before each trial it checks whether
 * the algorithm has just reset for an explanation; if so, it shows the matching intro from the
 * shared tutorial feedback and only then lets the trial run. Each trial's stimulus config is
 * filled from the algorithm's two cue numbers and their sum. A trial's output becomes both an
 * algorithm result holding the chosen number and feedback properties comparing that choice with
 * the sum.
 */
using RALNOFEN.Utility;
using EFMGeneralTask;
using EFMGeneralTask.Task;
using EFMGeneralTask.Timing;
using EFMGeneralTask.Timing.Trial;
using EFMGeneralTask.Trial;
using EFMGeneralTask.Trial.Stimulus.Presenter;
using EFMGeneralTask.Algorithm;

namespace PasatPlusTraining {
	public class PasatPlusTrainingConfig : GeneralTaskConfig {
		public TutorialFeedback tutorialFeedback;
	}

	public class PasatPlusTrainingTask : GeneralTaskController
	{
		private PasatPlusTrainingConfig _config{
			get{
				return Config as PasatPlusTrainingConfig;
			}
		}
		private TutorialFeedback _tutorialFeedback;
		
		/// <summary>
		/// The config must be a PasatPlusTrainingConfig; its tutorial feedback is cached here.
		/// </summary>
		public override IGeneralTaskController Configure(IGeneralTaskConfig config)
		{
			Config = config;
			_tutorialFeedback = _config.tutorialFeedback;
			return this;
		}

		protected override void DoPretrial(IGeneralTrial trial) {
			PasatSingleCueAlgorithmValue properties = Algorithm.GetPropertiesAsValue() as PasatSingleCueAlgorithmValue;
			if (properties.hasResetForExplanation){
				ShowIntructions(trial);
			} else {
				PretrialDone(trial);
			}
		}

		private IGeneralTrial _delayedTrial;

		/// <summary>
		/// The trial is held in _delayedTrial until the intro's callback resumes it. The intro kind
		/// follows the algorithm's flags, with remedial checked before practice.
		/// UpdateValuesAfterExplanation runs right after the intro starts, before it is dismissed.
		/// If no intro is shown, the trial proceeds at once.
		/// </summary>
		private void ShowIntructions(IGeneralTrial trial) {
			_delayedTrial = trial;
			bool showedFeedback = true;
			var algo = Algorithm as PasatSingleCueAlgorithm;
			if (algo._currentProblemSet == PasatSingleCueAlgorithm.TrialBlock.FirstBlock)
			{
				if (algo.isRemedial) {
					_tutorialFeedback.ShowRemedialPracticeIntro(ShowInstructionsDone);
				} else if (algo.isPractice) {
					_tutorialFeedback.ShowPracticeIntro(ShowInstructionsDone);
				} else {
					_tutorialFeedback.ShowAssessmentIntro(ShowInstructionsDone);
				}
			} else if (algo._currentProblemSet == PasatSingleCueAlgorithm.TrialBlock.FirstBlock) {
				if (algo.isRemedial) {
					_tutorialFeedback.ShowLargerSumsRemedialPracticeIntro(ShowInstructionsDone);
				} else if (algo.isPractice) {
					_tutorialFeedback.ShowLargerSumsPracticeIntro(ShowInstructionsDone);
				} else {
					_tutorialFeedback.ShowLargerSumsAssessmentIntro(ShowInstructionsDone);
				}
			} else {
				showedFeedback = false; 
			}
			algo.UpdateValuesAfterExplanation();
			if (!showedFeedback) {
				_delayedTrial = null;
				PretrialDone(trial);
			}

		}

		private void ShowInstructionsDone() {
			PretrialDone(_delayedTrial);
			_delayedTrial = null; 
		}

		protected override IGeneralAlgorithmResult AlgorithmResultFromTrialOutput(IGeneralTrialOutput trialOutput)
		{
            // The general trial output's response is cast to this task's output type to read the
            // chosen number.
            PasatPlusResponseOutput responseOutput = (trialOutput as GeneralTrialOutput).responseOutput as PasatPlusResponseOutput;
			return new PasatSingleCueAlgorithmResult() {
				selectedNumber = responseOutput.selectedNumber
			};
		}

		protected override IGeneralTrial UpdateTrialConfig(IGeneralAlgorithmValue algorithmValue)
		{
			PasatSingleCueAlgorithmValue properties = algorithmValue as PasatSingleCueAlgorithmValue;
			var stimulusConfig = new PasatPlusStimulusAffordanceConfig() {
                sequenceIndex = properties.SequenceIndex,
                firstValue = properties.CueNumber1,
				secondValue = properties.CueNumber2,
				answer = properties.CueNumber1 + properties.CueNumber2,
			};
			// The same trial object is reused; only its stimulus affordance config changes per
			// trial.
			Trial.Stimulus.Presenter.Affordance.SetConfig(stimulusConfig);

			return Trial;
		}

		protected override ITrialFeedbackProperties CreateTrialFeedbackProperties(IGeneralTrialOutput trialOutput)
		{
			PasatPlusResponseOutput responseOutput = (trialOutput as GeneralTrialOutput).responseOutput as PasatPlusResponseOutput;
			// The correct number is recomputed from the algorithm's current cue numbers, the same
			// sum that UpdateTrialConfig sets as the answer.
			PasatSingleCueAlgorithmValue properties = Algorithm.GetPropertiesAsValue() as PasatSingleCueAlgorithmValue;
			return new PasatPlusTrialFeedbackProperties() {
				selectedNumber = responseOutput.selectedNumber,
				correctNumber = properties.CueNumber1 + properties.CueNumber2,
			};
		}
	}
}
