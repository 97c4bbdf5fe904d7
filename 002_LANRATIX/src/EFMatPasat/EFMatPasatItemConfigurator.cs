/*
 * Advances the trial chain and exposes the current trial as a reused stimulus config. Configure
 * must come first. Each UpdateConfiguration call then asks the dataset for the next trial, built
 * from the previous one, and copies its fields into StimulusItemConfig. trialIndex is a public
 * counter that the accumulator and the trial logger read to set the first trial apart.
 */
using UnityEngine;
using EFMat;

namespace EFMatPasat {
    public class EFMatPasatItemConfigurator : TaskPattern.ITaskItemConfigurator {
        public EFMatPasatItemConfiguratorConfig Config;
        public int trialIndex = 0;

        public EFMatPasatDatasetItem Trial { get { return _trial; } }
        public EFMatPasatItemConfig StimulusItemConfig { get; private set; }

        private EFMatPasatDatasetItem _trial;


        public TaskPattern.ITaskItemConfigurator Configure(TaskPattern.ITaskItemConfiguratorConfig config) {
            Config = config as EFMatPasatItemConfiguratorConfig;
            CreateConfigs();
            // Clearing the trial makes the next draw start a new chain with no previous cue.
            _trial = null;

            return this;
        }

        private void CreateConfigs() {
            // The stimulus config is created only once, so the same instance is reused and updated
            // across Configure calls.
            if (StimulusItemConfig == null) {
                StimulusItemConfig = new EFMatPasatItemConfig();
            };
        }

        public void UpdateConfiguration() {
            SetTrial(trialIndex);
            SetStim();
            SetResponses();
        }

        private void SetTrial(int trialIndex) {
            _trial = Config.dataset.NextTrial(_trial, EFMatPasatDatasetItem.TrialBlock.FirstBlock);
        }

        private void SetStim() {
            StimulusItemConfig.previousCueNumber = _trial.previousCueNumber;
            StimulusItemConfig.currentCueNumber = _trial.currentCueNumber;
            StimulusItemConfig.sum = _trial.sum;
            StimulusItemConfig.minSum = _trial.minSum;
            StimulusItemConfig.maxSum = _trial.maxSum;
        }


        private void SetResponses() { }
    }
}
