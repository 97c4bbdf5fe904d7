/*
 * Builds the summing task's datasets from an EFMatPasatDataSourceConfig and hands them out by
 * string key. Configure must run first: it casts the config and fills the dictionary with either a
 * single "taskOnly" dataset or with "Practice" and "Assessment". Each dataset gets the full set of
 * sum bounds plus a trial count. Its own minSum and maxSum span from minSumFirstSet to
 * maxSumSecondSet, so with the defaults sums run from 6 to 14.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMat;

namespace EFMatPasat {
    public class EFMatPasatDataSource : TaskPattern.ITaskDataSource {
        private EFMatPasatDataSourceConfig _config;
        private Dictionary<string, EFMatPasatDataset> _datasets;

        public void Configure(TaskPattern.ITaskDataSourceConfig config) {
            _config = config as EFMatPasatDataSourceConfig;
            CreateDatasets();
        }

        private void CreateDatasets() {
            // The dictionary is recreated on each Configure, so keys added earlier are dropped and
            // the Add calls below never meet a duplicate.
            _datasets = new Dictionary<string, EFMatPasatDataset>();

            if (_config.taskOnly) {
                AddTaskOnlyTask();
            }
            else {
                AddPractice();
                AddAssessment();
            }
        }

        private void AddTaskOnlyTask() {
            AddDataset("taskOnly", _config.numTrialsPerBlock, _config.minSumFirstSet, _config.maxSumSecondSet);
        }

        private void AddPractice() {
            AddDataset("Practice", _config.numTrialsPerPracticeBlock, _config.minSumFirstSet, _config.maxSumSecondSet);
        }

        private void AddAssessment() {
            AddDataset("Assessment", _config.numTrialsPerBlock, _config.minSumFirstSet, _config.maxSumSecondSet);
        }

        private void AddDataset(string key, int numTrials, int minSum, int maxSum) {
            EFMatPasatDataset newDataset = new EFMatPasatDataset(new EFMatPasatDatasetConfig() {
                minSumFirstSet = _config.minSumFirstSet,
                maxSumFirstSet = _config.maxSumFirstSet,
                minSumSecondSet = _config.minSumSecondSet,
                maxSumSecondSet = _config.maxSumSecondSet,
                numTrialsPerPracticeBlock = _config.numTrialsPerPracticeBlock,
                numTrialsPerBlock = _config.numTrialsPerBlock,
                minSum = minSum,
                maxSum = maxSum,
                numTrials = numTrials
            });
            _datasets.Add(key, newDataset);
        }

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for a key the current mode did not
        /// add, e.g. "Practice" when taskOnly is set.
        /// </summary>
        public EFMatPasatDataset DatasetWithKey(string key) {
            return _datasets[key];
        }
    }
}
