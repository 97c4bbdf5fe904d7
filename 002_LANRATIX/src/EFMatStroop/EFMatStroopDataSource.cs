/*
 * Makes the Stroop datasets and hands them out by key. CreateDataSets starts a new table each time
 * it runs. It then makes either a single "taskOnly" dataset, or an "assessment" one preceded by a
 * "practice" one when practice is enabled. Every dataset is generated anew with the same trials
 * per condition. DatasetWithKey logs an error and returns null for an unknown key, or when no
 * dataset has been made yet.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatComparison;

namespace EFMatStroop
{
    public class EFMatStroopDataSource : EFMatComparisonDataSource
    {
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

            // The practice and remedial tasks run the first trials of a run of their own
            if (_config.enablePractice)
            {
                AddDataset("practice", _config.numberOfTrialsPerCondition);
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
