/*
 * Builds the splash step of the Stroop activity. It runs a single EFMatSplashTask and supplies no
 * task, stimulus or response view and no responder of its own. A mock-trial splash intro comes
 * first. Its info panel states the rule, and it starts without waiting for a click.
 */
using EFMatComparison;
using Newtonsoft.Json;
using TaskPattern;
using UnityEngine;

namespace EFMatStroop
{
    public class EFMatStroopSplashTaskBuilder : EFMatStroopBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            // Starts from the base builder, then adds the task config and a simple-sequence
            // algorithm config built with argument 0.
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetTaskConfig(_taskConfig);
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(0));
            return builder;
        }
            
        protected override GeneralTask UseTask()
        {
            return new EFMat.EFMatSplashTask();
        }
        
        /// <summary>
        /// Returning null for this view, the stimulus and response views and the responder means
        /// this builder provides no screens for answering.
        /// </summary>
        protected override GeneralTaskView UseTaskView()
        {
            return null;
        }
        
        protected override GeneralTaskView UseStimulusView()
        {
            return null;
        }
        
        protected override GeneralTaskResponseView UseResponseView()
        {
            return null;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.tutorialViewElements;
        }
        
        protected override ITaskActivity UseTaskIntro()
        {
            return new EFMat.MockTrialSplashActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // The intro starts at once, with no click wait and zero autoplay delay, and lets the
            // activity control the UFO. The activity itself uses the splash view elements, while
            // the mock-trial provider is wired separately to mockTrialViewElements.
            return new EFMat.MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMat.EFMatInfoViewConfig()
                {
                    title = "Dare 2 Compare Pics",
                    body = "Tap on the side with more animals",
                    buttonLabel = "Let's Go!"
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialSplashViewElements,
                mockTrialProvider = new EFMatStroopMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };
        }
        
        protected override ITaskView UseTaskIntroView()
        {
            return new EFMat.MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            // The intro view draws on introViewElements, the same set the tutorial builder uses.
            return _viewElements.introViewElements;
        }
    }
}
