/*
 * Builds the named Corsi datasets that a run draws trials from, rebuilding them on each Configure
 * call. A taskOnly config yields only "taskOnly". Otherwise "Practice" is added when practice is
 * enabled, "Remedial" when remedial is also enabled, and "Assessment" is always added, with the
 * last using the configured difficulty algorithm. Every dataset receives the same SequenceType
 * object, so the first trial of each dataset calls Initialize on that one shared instance.
 */
using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Stimuli;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiDataSource: ITaskDataSource
    {
        private EFMatCorsiDataSourceConfig _config;
        private Dictionary<string, EFMatCorsiDataset> _datasets;
        public List<EFMatCorsiStimulusSet> StimulusSets { get; set; }

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as EFMatCorsiDataSourceConfig;

            StimulusSets = _config.stimulusSets;
            CreateDataSets();
        }

        protected virtual void CreateDataSets()
        {
            _datasets = new Dictionary<string, EFMatCorsiDataset>();

            if (_config.taskOnly) {
                AddTaskOnlyTask();
            }
            else {
                if (_config.enablePractice)
                {
                    AddPracticeDataset();
                    if (_config.enableRemedial) {
                        AddRemedialDataset();
                    }
                }
                AddAssessmentDataset();
            }
        }

        private void AddTaskOnlyTask()
        {
            AddDataset("taskOnly", _config.corsiDatasetConfig.DifficultyAlgorithm, _config.corsiDatasetConfig.SequenceType, _config.stimType);
        }

        private void AddPracticeDataset()
        {
            // Practice and Remedial each get their own new CorsiFixedAlgorithm, so their progress
            // does not affect each other.
            var algorithm = new CorsiFixedAlgorithm()
            {
                Trials = "2,3",
            };
            AddDataset("Practice", algorithm, _config.corsiDatasetConfig.SequenceType, _config.stimType);
        }

        private void AddRemedialDataset()
        {
            var algorithm = new CorsiFixedAlgorithm()
            {
                Trials = "2,3",
            };
            AddDataset("Remedial", algorithm, _config.corsiDatasetConfig.SequenceType, _config.stimType);
        }
        
        private void AddAssessmentDataset()
        {
            AddDataset("Assessment", _config.corsiDatasetConfig.DifficultyAlgorithm, _config.corsiDatasetConfig.SequenceType, _config.stimType);
        }

        private void AddDataset(string key,
            IAdaptiveDifficultyAlgorithm algorithm,
            RALNOFEN.SequenceType.ISequencesType sequencesType,
            EFMatCorsiDatasetItem.StimType stimType)
        {
            EFMatCorsiDataset dataset = new EFMatCorsiDataset(new EFMatCorsiDatasetConfig() {
                DifficultyAlgorithm = algorithm,
                SequenceType = sequencesType,
                StimType = stimType
            });

            // Dictionary.Add throws on a duplicate key, but each key is added at most once because
            // CreateDataSets starts from a new dictionary.
            _datasets.Add(key, dataset);
        }

        public virtual EFMatCorsiDataset DatasetWithKey(string key)
        {
            // Throws KeyNotFoundException for a key that was never built, for example "Practice"
            // when practice is disabled or taskOnly is set.
            return _datasets[key];
        }

        public virtual EFMatCorsiStimulusSet StimulusSetWithKey(string key)
        {
            // Returns null when no set has the key or when StimulusSets is null.
            return StimulusSets?.Find((set) => set.key == key);
        }
    }

    public class EFMatCorsiDataSourceConfig: ITaskDataSourceConfig
    {
        public bool taskOnly;

        public EFMatCorsiDatasetConfig corsiDatasetConfig;
        public List<EFMatCorsiStimulusSet> stimulusSets;
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;

        public EFMatCorsiDatasetItem.StimType stimType;
    }
}
