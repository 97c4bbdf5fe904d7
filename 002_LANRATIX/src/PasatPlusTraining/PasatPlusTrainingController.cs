/*
 * Runs the training flow in order: intro, tutorial, task, then an outro that hides the task view
 * and calls the completion callback. Begin builds the task before the intro, so the shared
 * tutorial feedback object exists for both the task and the tutorial. Each stage's done callback
 * starts the next stage. The intro and tutorial are created on first use and reused.
 */
using System;
using System.Collections.Generic;
using ActivityFramework;
using RALNOFEN.Core;
using RALNOFEN.Scripting;
using EFMGeneralTask;
using EFMGeneralTask.Algorithm;
using EFMGeneralTask.Response;
using EFMGeneralTask.Task;
using EFMGeneralTask.Trial;
using EFMGeneralTask.Trial.Stimulus;
using EFMGeneralTask.Trial.Stimulus.Presenter;
using PasatPlusTraining;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PasatPlusTraining {
public class PasatPlusTrainingController {
	private PasatPlusTrainingControllerConfig _config;
	private PasatPlusTrainingTask _task;
	private PasatPlusTrainingIntro _intro;
	private PasatPlusTutorial _tutorial;
	private EFMat.QuitPanel _quitPanel;
	private TutorialFeedback _tutorialFeedback;
	private Action _controllerDone;

	public PasatPlusTrainingController(PasatPlusTrainingControllerConfig config) {
		_config = config;
	}

	public void Begin(Action controllerDone) {
		_controllerDone = controllerDone;
		BuildTask();
		StartIntro();
	}

	/// <summary>
	/// The callback is cleared after invoking, so a second End does nothing.
	/// </summary>
	public void End() {
		_controllerDone?.Invoke();
		_controllerDone = null;
	}

	private void BuildTask() {
		CreateTutorialFeedback();
		PasatPlusTrainingTaskBuilderConfig builderConfig = new PasatPlusTrainingTaskBuilderConfig() {
			responseElements = _config.viewElements.responseElements,
			stimulusElements = _config.viewElements.stimulusElements,
			tutorialFeedback = _tutorialFeedback,
		};
		_task = new PasatPlusTrainingTaskBuilder().BuildTaskWithConfig(builderConfig) as PasatPlusTrainingTask;
	}

	/// <summary>
	/// This one feedback instance is shared with the task through the builder config and with the
	/// tutorial through its config.
	/// </summary>
	private void CreateTutorialFeedback() {
		_tutorialFeedback = new TutorialFeedback(_config.viewElements.tutorialFeedbackViewElements);
	}

	private void StartIntro() {
		if (_intro == null) {
			_intro = new PasatPlusTrainingIntro(_config.viewElements.introView);
		}
		_intro.Present(IntroDone);
	}

	private void IntroDone() {
		StartTutorial();
	}

	private void StartTutorial() {
		if (_tutorial == null) {
			_tutorial = CreateTutorial();
		}
		_tutorial.Begin(TutorialDone);
	}

	private void TutorialDone(PasatPlusTutorial tutorial) {
		StartTask();
	}

	private PasatPlusTutorial CreateTutorial() {
		PasatPlusTutorialConfig config = new PasatPlusTutorialConfig();
		config.view = _config.viewElements.tutorialView;
		// Four fixed value pairs are handed to the tutorial in this order.
		config.stimValues = new List<PasatPlusTutorialStimValue>() {
			new PasatPlusTutorialStimValue(2,3),
			new PasatPlusTutorialStimValue(3,4),
			new PasatPlusTutorialStimValue(4,2),
			new PasatPlusTutorialStimValue(2,5)
		};
		config.tutorialFeedback = _tutorialFeedback;
		return new PasatPlusTutorial(config);
	}

	private void ShowTutorialFeedback() {
	}

	private void TutorialFeedbackDone() {
	}

	private void StartPractice() {
	}

	private void PracticeDone() {
	}

	private void StartTask() {
		_task.Begin(TaskDone);
	}

	private void TaskDone(IGeneralTaskController taskController) {
		StartOutro();
	}

	/// <summary>
	/// The outro has no display of its own; it hides the task container and ends right away.
	/// </summary>
	private void StartOutro() {
		_config.viewElements.taskContainer.SetActive(false);
		OutroDone();
	}

	private void OutroDone() {
		End();
	}
}

}
