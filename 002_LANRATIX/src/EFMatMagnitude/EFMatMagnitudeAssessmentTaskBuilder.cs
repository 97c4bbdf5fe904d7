/*
 * Builds the scored magnitude-comparison task, where the player picks the larger of two numbers.
 * BaseBuilder takes the builder from the base class. It then writes the data source, the dataset
 * chosen by UseDataset and the "basic" stimulus set into _taskConfig. Next it hands the builder
 * that config, an item configurator, a sequence algorithm sized to the dataset and a view config
 * that shows progress. The intro is a mock-trial activity with instruction text. The practice and
 * task-only builders derive from this class and reuse BaseBuilder while swapping the dataset or
 * the intro.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMat;
using TaskPattern;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeAssessmentTaskBuilder : EFMatMagnitudeBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();

            // The data source is stored first because UseDataset, called next with it, is virtual
            // and may be overridden. Its result must be an EFMatMagnitudeDataset, or the as-cast
            // gives null and reading Count below fails.
            _taskConfig.dataSource = _dataSource;

            // dataset
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource) as EFMatMagnitudeDataset;

            string stimulusSetKey = "basic"; //always basic
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(stimulusSetKey);

            builder.SetTaskConfig(_taskConfig);
            // item configurator
            string stimTypeKey = "";
            // The key is never read: the base class override always returns an
            // EFMatMagnitudeItemConfigurator.
            builder.SetItemConfigurator(ItemConfiguratorWithKey(stimTypeKey));
            // The configurator gets the same dataset object that was just stored in the task
            // config.
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));
            // algorithm
            int trialCount = _taskConfig.dataset.Count;
            // The trial count is the dataset's Count, e.g. 12 for a dataset built by CreateTrials
            // from 12 pairs.
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(trialCount));

            // The assessment shows progress; the practice builder replaces this with a config that
            // hides it.
            builder.SetTaskViewConfig(UseTaskViewConfig(includeProgess: true));

            return builder;
        }

        /// <summary>
        /// Maps each number set label to the dataset key of the same name; any label not listed
        /// falls back to WholeNumbers.
        /// </summary>
        protected override EFMatComparisonDataset UseDataset(EFMatComparisonDataSource dataSource)
        {
            switch (_taskConfig.numberSetLabel)
            {
                case (EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers):
                    return dataSource.DatasetWithKey("WholeNumbers");
                case (EFMatComparisonDatasetItem.NumberSetLabel.Fractions):
                    return dataSource.DatasetWithKey("Fractions");
                case (EFMatComparisonDatasetItem.NumberSetLabel.Fractions1):
                    return dataSource.DatasetWithKey("Fractions1");
                case (EFMatComparisonDatasetItem.NumberSetLabel.Fractions2):
                    return dataSource.DatasetWithKey("Fractions2");
                case (EFMatComparisonDatasetItem.NumberSetLabel.Fractions3):
                    return dataSource.DatasetWithKey("Fractions3");
                default:
                    return dataSource.DatasetWithKey("WholeNumbers");
            }
        }

        /// <summary>
        /// Stimulus and response elements sit inside the same taskViewElements object, so these
        /// three hooks share one source.
        /// </summary>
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
        /// <summary>
        /// The intro starts without a click and with zero delay and has an empty button label; the
        /// mock trial type comes from the number set label through UseMockTrialType.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Pick the larger number.",
                    body = "Be fast and accurate.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatMagnitudeMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatMagnitudeMockTrialViewConfig
                {
                    mockTrialType = UseMockTrialType()
                })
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
