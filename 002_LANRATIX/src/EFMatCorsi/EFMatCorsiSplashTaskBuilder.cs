/*
 * Builds the Corsi splash task, which EFMatCorsiTasks places first in the non-task-only list. It
 * keeps the base builder's algorithm and adds the task config plus a simple sequence algorithm
 * config for key 0. It has no task, stimulus or response view and no responder. It does not
 * override BuildTask, so no data source, dataset or stimulus set is written into its config here.
 * The intro is a splash mock-trial activity whose title depends on whether the config is complex.
 */
using System;
using UnityEngine;

using TaskPattern;
using EFMat;
using FocusResponse;

namespace EFMatCorsi
{
    public class EFMatCorsiSplashTaskBuilder : EFMatCorsiBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetTaskConfig(_taskConfig);
            int key = 0;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(key));
            return builder;
        }

        // -- protected methods -- 

        protected override GeneralTask UseTask()
        {
            return new EFMatCorsiSplashTask();
        }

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
            // The tutorial elements serve as this task's view elements even though UseTaskView
            // returns null.
            return _viewElements.tutorialViewElements;
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialSplashActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
			var infoViewConfig = new EFMatInfoViewConfig();
			var titleSimple = "Memory Lane";
			var titleComplex = "Complex Memory Lane";
			var title = _taskConfig.isComplex ? titleComplex : titleSimple;
			infoViewConfig.title = title;
			infoViewConfig.body = "Repeat the order in which aliens appear.";
			// Unlike the other Corsi intros, the button has a label, while waitForClickToBegin
			// stays false.
			infoViewConfig.buttonLabel = "Let's Go!";
			var config = new MockTrialActivityIntroConfig();
			config.infoViewConfig = infoViewConfig;
			// Uses the splash view elements rather than the mock-trial intro elements the other
			// Corsi builders pass.
			config.activityViewElements = _viewElements.mockTrialSplashViewElements;
			config.waitForClickToBegin = false;
			config.autoPlayDelay = 0f;
			config.activityControlsUFO = true;
			config.mockTrialProvider = new EFMatCorsiMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements);
			return config;
        }

        protected override ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }
    }
}
