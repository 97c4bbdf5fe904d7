using EFMGeneralTask;
using EFMGeneralTask.Response;
using EFMGeneralTask.Task;
using EFMGeneralTask.Trial;
using EFMGeneralTask.Trial.Stimulus;
using EFMGeneralTask.Trial.Stimulus.Presenter;
using EFMGeneralTask.Utilities;
using UnityEngine;
using PasatPlusTraining;
using EFMGeneralTask.Algorithm;
using Stimuli;

namespace PasatPlusTraining {

/// <summary>
/// Inputs for building the task: the response and stimulus scene elements and the shared tutorial
/// feedback.
/// </summary>
public class PasatPlusTrainingTaskBuilderConfig : IGeneralTaskBuilderConfig {
	public PasatPlusResponseAffordanceElements responseElements;
	public PasatPlusStimulusAffordanceElements stimulusElements;
	public TutorialFeedback tutorialFeedback;
}

}
