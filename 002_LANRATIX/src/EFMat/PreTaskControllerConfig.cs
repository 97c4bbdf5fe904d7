/*
 * Carries the view elements and the tutorial, practice and remedial tasks for the pre-task
 * controller.
 */
using TaskPattern;

namespace EFMat{
	public class PreTaskControllerConfig : ITaskControllerConfig{
		public PreTaskControllerViewElements viewElements;
		public ITask tutorialTask;
		public ITask practiceTask;
		public ITask remedialTask;
	}
}
