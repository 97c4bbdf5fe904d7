/*
 * Runs the comparison activity as a task runner: BuildTasks hands the config's task settings and
 * view references to a new EFMatComparisonTasks, which fills the task list, and TaskDone either
 * passes each finished task to the router or ends the controller.
 * EFMatComparisonTaskControllerConfig carries those two settings, and the view-elements component
 * holds the scene references for intro, tutorial, practice feedback, the task itself, the mock
 * trial screens and the stimulus sets.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;
using System.Collections.Generic;
using EFMat;

namespace EFMatComparison {

    // EFMatComparisonTaskController
    public class EFMatComparisonTaskController : EFMatGeneralTaskController {

        /// <summary>
        /// Both views cast with as, so they are null when Config or Tasks holds some other type.
        /// </summary>
        protected EFMatComparisonTaskControllerConfig _config => Config as EFMatComparisonTaskControllerConfig;
        protected EFMatComparisonTasks _tasks => Tasks as EFMatComparisonTasks;

        protected override bool IsTaskRunner() { return true; }

        protected override void TaskDone(ITask task) {

            Debug.Log(string.Format("[EFMatComparisonTaskController] TaskDone - task: {0}\n", task));

            // When the router takes over, RoutedTaskDone is called with false; otherwise the whole
            // controller finishes after this task.
            if (RouterHandlesTaskDone()) { 
                var random = false;
                RoutedTaskDone(random);
            }
            else {
                ControllerDone();
            }
        }

        protected override void BuildTasks() {
            // Tasks must be assigned first, because BuildTasks is then called through the Tasks
            // property.
            Tasks = CreateTasks();
            Tasks.BuildTasks();
        }

        protected virtual EFMatComparisonTasks CreateTasks() {
            // Subclasses can return a different EFMatComparisonTasks; the default copies the
            // config's taskConfg and viewElements into it.
            return new EFMatComparisonTasks {
                TaskConfig = _config.taskConfg,
                ViewElements = _config.viewElements
            };
        }
    }

    public class EFMatComparisonTaskControllerConfig : ITaskControllerConfig {

        public EFMatComparisonTaskControllerViewElements viewElements;
        public EFMatComparisonTaskConfig taskConfg;
    }

    public class EFMatComparisonTaskControllerView : GeneralTaskView {

        private EFMatComparisonTaskControllerViewElements _elements => Elements as EFMatComparisonTaskControllerViewElements;
    }

    public class EFMatComparisonTaskControllerViewElements : MonoBehaviour, ITaskViewElements {

        public EFMatPropsViewElements propsViewElements;

        // intro

        public EFmatTaskIntroViewElements introViewElements;
        public EFMatTutorialViewElements tutorialViewElements;
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

        // task

        public EFMatComparisonTaskViewElements taskViewElements;

        // mock trial

        public MockTrialActivityViewElements mockTrialIntroViewElements;
        public EFMatMockTrialViewElements mockTrialViewElements;
        public MockTrialActivityViewElements mockTrialSplashViewElements;
        public MockTrialActivityViewElements mockTrialTutorialViewElements;

        // specs

        public List<EFMatComparisonStimulusSet> stimulusSets;
    }
}
