using System.Collections.Generic;
using UnityEngine;
using EFMatComparison;

namespace EFMatStroop
{
    public class EFMatStroopDataSource : EFMatComparisonDataSource
    {
        // The practice and the remedial tasks run three trials: one of each problem type
        private const int kPRACTICE_TRIALS_PER_CONDITION = 1;

        private Dictionary<string, EFMatComparisonDataset> _datasets;

        private EFMatStroopDataSourceConfig _config => Config as EFMatStroopDataSourceConfig;

        protected override void CreateDataSets()
        {
            _datasets = new Dictionary<string, EFMatComparisonDataset>();
            if (_config.taskOnly)
            {
                AddDataset("taskOnly", _config.numberOfTrialsPerCondition);
                return;
            }

            if (_config.enablePractice)
            {
                AddDataset("practice", kPRACTICE_TRIALS_PER_CONDITION);
            }
            AddDataset("assessment", _config.numberOfTrialsPerCondition);
        }

        public override EFMatComparisonDataset DatasetWithKey(string key)
        {
            if (_datasets == null || !_datasets.ContainsKey(key))
            {
                Debug.LogError("[EFMatStroopDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
                return null;
            }
            return _datasets[key];
        }

        private void AddDataset(string key, int trialsPerCondition)
        {
            _datasets.Add(key, new EFMatStroopDataset().CreateTrials(_config, trialsPerCondition));
        }
    }
}
