using GeneralTask;
using GeneralTask.Response;
using GeneralTask.Task;
using GeneralTask.Trial;
using GeneralTask.Trial.Stimulus;
using GeneralTask.Trial.Stimulus.Presenter;
using GeneralTask.Utilities;
using UnityEngine;
using PasatPlusTraining;
using GeneralTask.Algorithm;
using Stimuli;

namespace PasatPlusTraining {

public class PasatPlusTrainingTaskBuilderConfig : IGeneralTaskBuilderConfig {
	public PasatPlusResponseAffordanceElements responseElements;
	public PasatPlusStimulusAffordanceElements stimulusElements;
	public TutorialFeedback tutorialFeedback;
}

}
