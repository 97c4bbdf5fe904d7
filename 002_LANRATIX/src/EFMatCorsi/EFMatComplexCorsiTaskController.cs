/*
 * Runs a complex Corsi task as two interleaved child controllers, a simple Corsi controller and a
 * distractor controller. PrepareBegin builds both and links each to the other, and DoBegin then
 * starts them together. Both children report to this class as their interleaved delegate, and
 * ReleaseTaskControl resumes whichever child did not send the call. The simple controller's
 * completion callback ends this controller, while the distractor is begun with no callback.
 */
using UnityEngine;
using TaskPattern;
using EFMatCongruency;
using EFMatCorsiDistractor;

namespace EFMatCorsi
{
    public interface IInterleavedController
    {
        
        /// <summary>
        /// Every member has an empty default body, so an implementer need only define the members
        /// it uses.
        /// </summary>
        public void ResumeTask() {}

	    public void OtherTaskFinished(ITask otherTask) {}
	    public void SetOtherController(ITaskController otherController) {}
	    public void SetOtherTask(ITask otherTask) {}
    }

    public class EFMatComplexCorsiTaskController : EFMatCorsiTaskController, IInterleavedTaskControllerDelegate
    {
        private EFMatSimpleCorsiTaskController _simpleTaskController;
        private EFMatCorsiDistractorController _distractorTaskController;

        protected override void PrepareBegin()
        {
            CreateDistractorController();
            CreateSimpleController();
            
            // Linking has to come after both Create calls, since each child is handed the other
            // instance.
            _distractorTaskController.SetOtherController(_simpleTaskController);
            _simpleTaskController.SetOtherController(_distractorTaskController);
        }

        protected override bool DoBegin()
        {
            _distractorTaskController.Begin(null);
            _simpleTaskController.Begin(SimpleControllerDone);
            return false;
        }

        public void ReleaseTaskControl(IResumableTaskController sender)
        {
            // Control alternates between the two children, and a sender of any other type resumes
            // nothing.
            if (sender is EFMatSimpleCorsiTaskController) _distractorTaskController.ResumeTask();
            else if (sender is EFMatCorsiDistractorController) _simpleTaskController.ResumeTask();
        }

        public ITask CurrentDistractorTask()
        {
            return _distractorTaskController.CurrentTask;
        }

        private void CreateDistractorController()
        {
            // This requires the controller's view elements to be
            // EFMatComplexCorsiTaskControllerViewElements, since the distractor views are read
            // from that subclass.
            _distractorTaskController = new EFMatCorsiDistractorController().Configure(new EFMatCongruencyTaskControllerConfig
            {
                taskConfg = CreateDistractorTaskConfig(),
                viewElements = (_config.viewElements as EFMatComplexCorsiTaskControllerViewElements).distractorTaskViewElements
            }) as EFMatCorsiDistractorController;
            _distractorTaskController.interleavedTaskControllerDelegate = this;
        }

        private EFMatCorsiDistractorTaskConfig CreateDistractorTaskConfig()
        {
            // Distractor timing is fixed here, and only the logging metadata comes from the Corsi
            // task config.
            return new EFMatCorsiDistractorTaskConfig() {
                LoggingMeta = _config.taskConfg.LoggingMeta,
                TimingConfig = new EFMatCorsiDistractorTimingConfig {
                    responseTime = 15,
                    feedbackTime = 1.5f,
                    itiTime = 0.5f,
                    stimDisplayTime = 1f,
                    preTaskTime = 0.5f
                },
            };
        }

        private void CreateSimpleController()
        {
            _simpleTaskController = new EFMatSimpleCorsiTaskController().Configure(new EFMatCorsiTaskControllerConfig {
                taskConfg = _config.taskConfg,
                viewElements = _config.viewElements
            }) as EFMatSimpleCorsiTaskController;
            _simpleTaskController.interleavedTaskControllerDelegate = this;
        }

        protected virtual void SimpleControllerDone(ITaskController controller) {
            Debug.Log("DONE!!");
            ControllerDone();
        }
    }
}
