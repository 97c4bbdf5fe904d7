/*
 * Builds the mixed rule-switch assessment. On top of the base builder's setup, it fills the task
 * config with the data source, a dataset picked by UseDataset and a stimulus set found by key. It
 * then adds an item configurator and a simple sequence algorithm sized to the dataset. The intro
 * is a mock-trial activity that shows instructions and a mixed mock trial and starts without a
 * click. Subclasses change only the dataset key and the intro text.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchAssessmentTaskBuilder : EFMatRuleSwitchBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var taskBuilder = base.BaseBuilder();

            // dataSource must be set before UseDataset reads it. The dataset must be set before
            // the item configurator config and the algorithm size are derived from it.
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            // The base StimTypeToKey returns "default" for every stim type, so the stimulus set
            // looked up is always the one under that key.
            var key = StimTypeToKey(_taskConfig.stimType);
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(key);
            taskBuilder.SetTaskConfig(_taskConfig);

            // The base ItemConfiguratorWithKey ignores its argument and returns a new rule-switch
            // item configurator.
            var itemKey = "";
            taskBuilder.SetItemConfigurator(ItemConfiguratorWithKey(itemKey));
            taskBuilder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            // The algorithm config is sized from the dataset's item count.
            var dataCount = _taskConfig.dataset.Count;
            taskBuilder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(dataCount));

            return taskBuilder;
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            // The color subclass overrides this key to load the color dataset.
            return dataSource.DatasetWithKey("mixed_assessment");
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.taskViewElements;
        }

        /// <summary>
        /// Takes the stimulus elements from the task view elements, replacing the base builder's
        /// null.
        /// </summary>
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
            // waitForClickToBegin false with a zero autoPlayDelay lets the intro proceed without
            // waiting for a tap.
            var config = new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Your turn!",
                    body =
                        "Watch out, the rules will change now! Sometimes you will match by color and other times by shape. Be fast and accurate. ",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
            };
            // The provider is created first, then cast to receive its view elements and a Mixed
            // mock-trial config.
            config.mockTrialProvider = new EFMatRuleSwitchMockTrialProvider();
            (config.mockTrialProvider as EFMatRuleSwitchMockTrialProvider).SetViewElements(_viewElements
                .mockTrialViewElements);
            (config.mockTrialProvider as EFMatRuleSwitchMockTrialProvider).SetConfig(new EFMatRuleSwitchMockTrialViewConfig
            {
                mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Mixed,
            });
            return config;
        }

        protected override TaskPattern.ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }
    }
}
