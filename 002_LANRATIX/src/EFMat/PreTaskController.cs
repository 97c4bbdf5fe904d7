/*
 * Runs a tutorial phase and then a practice phase before ending. On begin it creates or reuses
 * both sub-controllers, reconfigures them from its own config, shows the shared container and
 * starts the tutorial. The tutorial's completion starts practice, and practice's completion ends
 * this controller.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat{
	public class PreTaskController : GeneralTaskController {
		private EFMatPracticeController _practiceController;
		private EFMatTutorialController _tutorialController;

		private PreTaskControllerConfig _confg => Config as PreTaskControllerConfig;

		protected override bool DoBegin () {
			Debug.Log($"[PreTaskController] DoBegin -  _confg: {_confg}\n");
			CreateControllers();
			Present ();
			BeginTutorial();
			return false;
		}

		protected override bool DoEnd () {
			return false;
		}

		private void Present(){
			_confg.viewElements.container.gameObject.SetActive(true);
		}

		private void BeginTutorial(){
			_tutorialController.Begin(TutorialDone);
		}

		private void TutorialDone(ITaskController controller){
			BeginPractice();
		}

		private void BeginPractice(){	
			_practiceController.Begin(PracticeDone);
		}

		private void PracticeDone(ITaskController controller){
			End();
		}

		/// <summary>
		/// Both sub-controllers read _confg without checks, so a PreTaskControllerConfig with
		/// viewElements must be set before DoBegin.
		/// </summary>
		private void CreateControllers(){
			CreateTutorialController();
			CreatePracticeController();
		}

		private void CreatePracticeController () {
			if (_practiceController == null) {
				_practiceController = new EFMatPracticeController ();
			}
			_practiceController.Configure(new EFMatPracticeControllerConfig {
				viewElements = _confg.viewElements.practiceControllerElements,
				practiceTask = _confg.practiceTask,
				remedialTask = _confg.remedialTask,
			});
		}

		private void CreateTutorialController () {
			// Copies the shared props elements into the tutorial elements before configuring,
			// which changes that scene component so the tutorial controller sees them.
			_confg.viewElements.tutorialControllerElements.propsViewElements = _confg.viewElements.propsViewElements;
			if (_tutorialController == null) {
				_tutorialController = new EFMatTutorialController ();
			}
			_tutorialController.Configure (new EFMatTutorialControllerConfig {
				viewElements = _confg.viewElements.tutorialControllerElements,
				tutorialTask = _confg.tutorialTask,
			});
		}

	}
}
