/*
 * Builds the Corsi practice task. BuildTask follows the same steps as the assessment builder but,
 * through virtual calls, picks the "Practice" dataset. The task becomes an EFMatCorsiPracticeTask,
 * and its stimulus view gets the practice feedback elements. The intro uses fixed practice text
 * whether or not the config is complex.
 */
using UnityEngine;

using TaskPattern;
using EFMat;

namespace EFMatCorsi
{
    public class EFMatCorsiPracticeTaskBuilder : EFMatCorsiAssessmentTaskBuilder
    {
        public override ITask BuildTask()
        {
            GeneralTaskBuilder builder = BaseBuilder();
            _taskConfig.dataSource = _dataSource;
            // UseDataset dispatches virtually, so the remedial subclass, which inherits this
            // method, loads its own dataset here.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            string key = "example";
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(key);
            builder.SetTaskConfig(_taskConfig);
            string stimTypeKey = "";
            builder.SetItemConfigurator(ItemConfiguratorWithKey(stimTypeKey));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));
            return builder.Build(BuilderConfig);
        }

		protected override EFMatCorsiDataset UseDataset(EFMatCorsiDataSource dataSource)
		{
			return dataSource.DatasetWithKey("Practice");
		}

		protected override GeneralTask UseTask()
		{
			return new EFMatCorsiPracticeTask();
		}

        protected override GeneralTaskView UseStimulusView()
        {
            var stimView = new EFMatCorsiPracticeStimulusView();
            // The feedback elements are attached before the builder receives the view.
            stimView.practiceFeedbackElements = _viewElements.practiceFeedbackElements;
            return stimView;
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
			var infoViewConfig = new EFMatInfoViewConfig();
			infoViewConfig.title = "Your turn to practice!";
			infoViewConfig.body = "Repeat the order in which aliens appear.";
			infoViewConfig.buttonLabel = "";
			var config = new MockTrialActivityIntroConfig();
			config.infoViewConfig = infoViewConfig;
			// Same autostart settings as the assessment intro: no wait for a click and no delay.
			config.waitForClickToBegin = false;
			config.autoPlayDelay = 0f;
			config.activityControlsUFO = true;
			config.activityViewElements = _viewElements.mockTrialIntroViewElements;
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
