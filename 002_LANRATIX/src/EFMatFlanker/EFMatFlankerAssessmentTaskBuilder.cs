/*
 * Assembles the scored Flanker task on top of the Flanker base builder. BaseBuilder first lets the
 * base chain build its defaults. It then fills the task config with the data source, a dataset
 * picked by the virtual UseDataset and a stimulus set looked up by stimulus type, and sizes the
 * trial sequence to that dataset. The same stimulus-type key selects both the stimulus set and the
 * item configurator. The practice and task-only builders derive from this one and change only the
 * dataset key, task, views and intro, so this BaseBuilder runs for them too.
 */
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerAssessmentTaskBuilder : EFMatFlankerBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var basebuilder = base.BaseBuilder();

            // The config fields are filled before SetTaskConfig so the builder receives them
            // complete; because UseDataset is virtual, a subclass override decides which dataset
            // lands here.
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(StimTypeToKey(_taskConfig.stimType));
            basebuilder.SetTaskConfig(_taskConfig);

            var stimTypeKey = StimTypeToKey(_taskConfig.stimType);

            basebuilder.SetItemConfigurator(ItemConfiguratorWithKey(stimTypeKey));
            basebuilder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            // The sequence gets one step per dataset item: a dataset of 24 items gives
            // UseSimpleSequenceAlgorithmConfig(24).
            var trialCount = _taskConfig.dataset.Count;
            basebuilder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(trialCount));

            return basebuilder;
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("assessment");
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
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig()
                {
                    title = "Your turn!",
                    body = "Tap on the button that is pointing in the same direction as the middle arrow.",
                    tip = "Try to answer before the arrows go away.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.0f,
                activityControlsUFO = true,

                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatFlankerMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };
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
