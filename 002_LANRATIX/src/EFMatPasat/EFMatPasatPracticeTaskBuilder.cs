/*
 * Assembles the practice block of the summing task on top of the base builder. BaseBuilder stores
 * the data source on the task config and picks the dataset through UseDataset. It then wires the
 * item configurator and its config to that dataset and sets a simple sequence whose length is the
 * dataset's Count. So the practice run has numTrialsPerPracticeBlock trials, 6 by default. The
 * Use... overrides choose the task, the response view, the element groups and an intro set with
 * waitForClickToBegin false and no autoplay delay.
 */
using TaskPattern;
using UnityEngine;
using EFMat;

namespace EFMatPasat {
	public class EFMatPasatPracticeTaskBuilder : EFMatPasatBaseTaskBuilder {
        protected override GeneralTaskBuilder BaseBuilder() {
            GeneralTaskBuilder builder = base.BaseBuilder();
            _taskConfig.dataSource = _dataSource;
            // Subclasses change the block by overriding UseDataset; here it resolves the
            // "Practice" key, which exists only when the data source is not in taskOnly mode.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            builder.SetTaskConfig(_taskConfig);

            string itemConfiguratorKey = "";
            builder.SetItemConfigurator(ItemConfiguratorWithKey(itemConfiguratorKey));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));            

            // The dataset must be set on the config above before its Count is read here.
            int numTrials = _taskConfig.dataset.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(numTrials));

            return builder;
        }

        protected override EFMatPasatDataset UseDataset(EFMatPasatDataSource dataSource) {
            return dataSource.DatasetWithKey("Practice");
        }

        protected override GeneralTask UseTask() {
            return new EFMatPasatPracticeTask();
        }

        protected override GeneralTaskResponseView UseResponseView() {
            return new EFMatPasatPracticeResponseView();
        }
        
        protected override ITaskViewElements UseTaskViewElements() {
            return _viewElements.taskViewElements;
        }

        protected override ITaskViewElements UseStimulusViewElements() {
            return _viewElements.taskViewElements.stimulusViewElements;
        }


        protected override ITaskViewElements UseResponseViewElements() {
            return _viewElements.taskViewElements.responseViewElements;
        }


        protected override ITaskActivity UseTaskIntro() {
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig() {
            // Unlike the splash intro, this one has an empty button label. Its mock trial provider
            // gets the shared mock trial elements.
            return new MockTrialActivityIntroConfig() {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Ok, now for some practice",
                    body = "Quickly solve sums. One of the numbers will always be hidden.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatPasatMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)

            };
        }

        protected override ITaskView UseTaskIntroView() {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements() {
            return _viewElements.introViewElements;
        }
    }
}
