/*
 * Builds the tutorial step, which runs an EFMatStroopTutorialTask with tutorial stimulus and
 * response views but no task view and no responder. A mock-trial intro comes first. The builder
 * setup matches the splash builder. Unlike the splash intro, this intro adds an activity provider,
 * and its info panel has autoContinueAfterDelay set to false.
 */
using EFMatComparison;
using Newtonsoft.Json;
using TaskPattern;
using UnityEngine;

namespace EFMatStroop
{
    public class EFMatStroopTutorialTaskBuilder : EFMatStroopBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            // Base builder plus the task config and a simple-sequence algorithm config with
            // argument 0, as in the splash builder.
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetTaskConfig(_taskConfig);
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(0));
            return builder;
        }
            
        protected override GeneralTask UseTask()
        {
            return new EFMatStroopTutorialTask();
        }
        
        /// <summary>
        /// No task view and, further below, no responder. Only the stimulus and response views are
        /// built for this step.
        /// </summary>
        protected override GeneralTaskView UseTaskView()
        {
            return null;
        }
        
        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMat.EFMatTutorialStimulusView();
        }
        
        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMat.EFMatTutorialResponseView();
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            // The outer view uses tutorialViewElements, but the stimulus and response elements
            // below come from taskViewElements, so the tutorial screens share the main task's
            // layout.
            return _viewElements.tutorialViewElements;
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.taskViewElements.stimulusViewElements;
        }
        
        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.taskViewElements.responseViewElements;
        }
        
        protected override ITaskActivity UseTaskIntro()
        {
            return new EFMat.MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // Beyond the mock-trial provider, this config adds an
            // EFMatStroopMockTrialActivityProvider. It also explicitly sets autoContinueAfterDelay
            // to false, which the splash config does not set.
            return new EFMat.MockTrialActivityIntroConfig()
            {
                activityProvider = new EFMatStroopMockTrialActivityProvider(),
                infoViewConfig = new EFMat.EFMatInfoViewConfig()
                {
                    title = "Pick the side with more animals.",
                    body = "I’ll show you.",
                    buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialTutorialViewElements,
                mockTrialProvider = new EFMatStroopMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };
        }
        
        protected override ITaskView UseTaskIntroView()
        {
            return new EFMat.MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }
    }
}
