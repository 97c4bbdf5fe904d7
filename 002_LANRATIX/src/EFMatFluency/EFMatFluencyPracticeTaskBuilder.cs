/*
 * Builds the practice stage of the fluency task. Like the assessment builder, it loads a dataset
 * by key ("practice" here) onto its own task config and sets the sequence algorithm's config from
 * that dataset's item count. It replaces the shared task, stimulus view and response view with
 * practice types, hides the timer, and gives the stimulus view the practice feedback elements. A
 * mock-trial intro with practice wording runs before the items.
 */
using TaskPattern;


namespace EFMatFluency {
    public class EFMatFluencyPracticeTaskBuilder : EFMatFluencyBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();

            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            builder.SetTaskConfig(_taskConfig);

            // The empty key has no effect, because the base ItemConfiguratorWithKey ignores it.
            string keyForConfig = "";

            builder.SetItemConfigurator(ItemConfiguratorWithKey(keyForConfig));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            int itemCount = _taskConfig.dataset.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(itemCount));

            return builder;
        }

        protected override EFMatFluencyDataset UseDataset(EFMatFluencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("practice");
        }

        protected override GeneralTask UseTask()
        {
            // Practice runs as an EFMatFluencyPracticeTask rather than the base EFMatFluencyTask.
            return new EFMatFluencyPracticeTask();
        }

        protected override EFMatFluencyTaskViewConfig UseTaskViewConfig()
        {
            // Only showTimer is set. Unlike the base and assessment configs, assessmentTimer keeps
            // its default value.
            return new EFMatFluencyTaskViewConfig()
            {
                showTimer = false
            };
        }

        protected override GeneralTaskView UseStimulusView()
        {
            // The feedback elements are assigned when the view is created, so they must already
            // exist on the view elements when this builder runs.
            return new EFMatFluencyPracticeStimulusView()
            {
                practiceFeedbackElements = _viewElements.practiceFeedbackElements
            };
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatFluencyPracticeResponseView();
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.taskViewElements;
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
            // This has the same intro setup as assessment, apart from the title: no click is
            // needed, there is no autoplay delay, and a fluency mock trial is used.
            return new EFMat.MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMat.EFMatInfoViewConfig()
                {
                    title = "Ok, now for some practice",
                    body = "Quickly solve problems.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatFluencyMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };
        }

        protected override ITaskView UseTaskIntroView() {
            return new EFMat.MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }
    }
}
