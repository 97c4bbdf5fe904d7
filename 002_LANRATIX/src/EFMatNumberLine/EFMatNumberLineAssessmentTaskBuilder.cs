/*
 * Builds the assessment stage of the number line task on top of the base builder's setup.
 * BaseBuilder first lets the base wire the shared parts. It then fills the task config with the
 * data source, the dataset for the configured number set and the stimulus set stored under the
 * "example" key. That config, an item configurator bound to the dataset, a sequence length and a
 * progress-showing view config all go to the builder. The element hooks return the task, stimulus
 * and response elements held in _viewElements, and the intro is a mock-trial intro with no button
 * label.
 */
using System;
using UnityEngine;
using EFMat;

namespace EFMatNumberLine
{
    using EFMat;
    using TaskPattern;

    public class EFMatNumberLineAssessmentTaskBuilder : EFMatNumberLineBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();

            // taskConfig.dataSource will be used as a DatasetSelector Delegate
            this._taskConfig.dataSource = this._dataSource;
            // UseDataset is virtual, so a subclass that overrides it gets its own dataset here.
            // Every later step reads the dataset back from _taskConfig.dataset.
            this._taskConfig.dataset = this.UseDataset(this._taskConfig.dataSource);
            var stimulusSetKey = "example";
            this._taskConfig.stimulusSet = this._dataSource.StimulusSetWithKey(stimulusSetKey);

            builder.SetTaskConfig(this._taskConfig);

            var stimulusTypeKey = "";
            builder.SetItemConfigurator(this.ItemConfiguratorWithKey(stimulusTypeKey));
            builder.SetItemConfiguratorConfig(this.ItemConfiguratorConfig(this._taskConfig.dataset));

            // There is one trial per dataset item: with 10 items the sequence algorithm yields
            // indices 0 to 9 and then reports done.
            var sequenceLength = this._taskConfig.dataset.Count;

            builder.SetAlgorithmConfig(this.UseSimpleSequenceAlgorithmConfig(sequenceLength));

            // Passing true turns the progress display on; the practice builder replaces this with
            // false.
            builder.SetTaskViewConfig(this.UseTaskViewConfig(true));

            return builder;
        }

        protected override EFMatNumberLineDataset UseDataset(EFMatNumberLineDataSource dataSource)
        {
	        // Each number set label maps to a dataset key of the same text, and any other label
	        // falls back to the WholeNumbers dataset.
	        switch (this._taskConfig.numberSetLabel)
	        {
		        case EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers:
			        return dataSource.DatasetWithKey("WholeNumbers");
		        case EFMatNumberLineDatasetItem.NumberSetLabel.Fractions:
			        return dataSource.DatasetWithKey("Fractions");
		        case EFMatNumberLineDatasetItem.NumberSetLabel.Fractions1:
			        return dataSource.DatasetWithKey("Fractions1");
		        case EFMatNumberLineDatasetItem.NumberSetLabel.Fractions2:
			        return dataSource.DatasetWithKey("Fractions2");
		        case EFMatNumberLineDatasetItem.NumberSetLabel.Fractions3:
			        return dataSource.DatasetWithKey("Fractions3");
		        default:
			        return dataSource.DatasetWithKey("WholeNumbers");
	        }
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return this._viewElements.taskViewElements;
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return this._viewElements.taskViewElements.stimulusViewElements;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return this._viewElements.taskViewElements.responseViewElements;
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Your turn!",
                    body = "Drag the number to its spot on the line.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = this._viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatNumberLineMockTrialProvider().SetViewElements(this._viewElements.mockTrialViewElements)
            };
        }

        protected override ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return this._viewElements.introViewElements;
        }
    }
}
