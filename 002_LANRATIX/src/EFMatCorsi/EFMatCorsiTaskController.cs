/*
 * Defines the Unity holder for the Corsi view elements and the base Corsi task controller. The
 * controller builds an EFMatCorsiTasks set from its config's task config and view elements. When
 * all tasks finish, it goes through TaskDone, which hands off to the router when the router
 * handles the result and otherwise ends the controller.
 */
using TaskPattern;
using EFMat;
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public EFMatPropsViewElements propsViewElements;
        public EFMatCorsiTaskViewElements taskViewElements;
        public EFMatTroActivityViewElements splashViewElements;
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        public EFmatTaskIntroViewElements introViewElements;
        public EFMatTutorialViewElements tutorialViewElements;
        public MockTrialActivityViewElements mockTrialIntroViewElements;
        public EFMatMockTrialViewElements mockTrialViewElements;
        public MockTrialActivityViewElements mockTrialSplashViewElements;
        public MockTrialActivityViewElements mockTrialTutorialViewElements;
        public System.Collections.Generic.List<EFMatCorsiStimulusSet> stimulusSets;
    }

    public class EFMatCorsiTaskController : EFMatGeneralTaskController
    {
        protected EFMatCorsiTaskControllerConfig _config => Config as EFMatCorsiTaskControllerConfig;
        protected EFMatCorsiTasks _tasks => Tasks as EFMatCorsiTasks;

        protected override bool IsTaskRunner()
        {
            return true;
        }

        protected override void AllTasksDone()
        {
            Debug.Log($"[EFMatCorsiTaskController] AllTasksDone\n");
            // Passes null because no single task is the one that finished.
            TaskDone(null);
        }

        protected override void TaskDone(ITask task)
        {
            Debug.Log($"[EFMatCorsiTaskController] TaskDone - task: {task}\n");

            // Routed and direct endings exclude each other, and returning here keeps
            // ControllerDone from also running.
            if (RouterHandlesTaskDone()) {
                RoutedTaskDone();
                return;
            }
            
            ControllerDone();
        }

        protected override void BuildTasks()
        {
            // Subclasses can change which tasks are built by overriding the virtual CreateTasks.
            Tasks = CreateTasks();
            Tasks.BuildTasks();
        }

        protected virtual EFMatCorsiTasks CreateTasks()
        {
            return new EFMatCorsiTasks {
                TaskConfig = _config.taskConfg,
                ViewElements = _config.viewElements
            };
        }
    }
}
