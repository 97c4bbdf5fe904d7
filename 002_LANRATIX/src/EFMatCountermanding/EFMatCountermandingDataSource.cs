/*
 * Builds the trial datasets a countermanding session can use, chosen by the flags and counts in
 * its config, and hands them out by string key. CreateDataSets either adds one task-only dataset
 * and stops, or adds each enabled target, non-target and mixed phase in that order and then the
 * mixed assessment. Each Add helper constructs one dataset subclass, has it generate its trials
 * and stores it under the id that subclass assigned to itself. DatasetWithKey serves lookups from
 * that dictionary, so it can only return datasets that CreateDataSets added.
 */
using UnityEngine;
using System.Collections.Generic;
using EFMatCongruency;

namespace EFMatCountermanding
{
    public class EFMatCountermandingDataSource : EFMatCongruencyDataSource
    {
        /// <summary>
        /// Keyed by each dataset's DatasetId; it is recreated on every CreateDataSets call, which
        /// drops any datasets from an earlier call.
        /// </summary>
        Dictionary<string, EFMatCongruencyDataset> _datasets;

        /// <summary>
        /// Config viewed as the countermanding config; the as-cast gives null if a different config
        /// type was supplied.
        /// </summary>
        EFMatCountermandingDataSourceConfig _config => (Config as EFMatCountermandingDataSourceConfig);

        protected override void CreateDataSets()
        {
            _datasets = new Dictionary<string, EFMatCongruencyDataset>();

            // Task-only mode skips every practice, remedial and assessment phase, including the
            // mixed assessment added at the end, so only the "taskOnly" key exists.
            if (_config.taskOnly)
            {
                AddTaskOnlyTask();
                return;
            }

            // A remedial dataset is added only when its practice dataset is: enableTargetRemedial
            // true with enableTargetPractice false adds nothing. The non-target and mixed phases
            // nest the same way.
            if (_config.enableTargetPractice)
            {
                AddTargetPracticeDataset();

                if (_config.enableTargetRemedial)
                    AddTargetRemedialDataset();
            }

            if (_config.enableTargetAssessment)
            {
                AddTargetAssessmentDataset();
            }

            if (_config.enableNonTargetPractice)
            {
                AddNonTargetPracticeDataset();

                if (_config.enableNonTargetRemedial)
                    AddNonTargetRemedialDataset();
            }

            if (_config.enableNonTargetAssessment)
            {
                AddNonTargetAssessmentDataset();
            }

            if (_config.enableMixedPractice)
            {
                AddMixedPracticeDataset();

                if (_config.enableMixedRemedial)
                    AddMixedRemedialDataset();
            }

            // there will always be an assessment in the MAT
            AddMixedAssessmentDataset();
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key that was never added, for example "targetpractice"
        /// when that phase is disabled or in task-only mode. Valid keys are the DatasetId strings
        /// the dataset subclasses assign, such as "target_assessment" or "mixedremedial".
        /// </summary>
        public override EFMatCongruencyDataset DatasetWithKey(string key)
        {
			Debug.Log("[EFMatCountermandingDataSource] DatasetWithKey - key: " + key + "\n");
            return _datasets[key];
        }

        void AddTaskOnlyTask()
        {
            // Task-only trials use the mixed assessment counts, not the mixed practice ones.
            EFMatCountermandingTaskOnlyAssessment dataset =
                new EFMatCountermandingTaskOnlyAssessment().CreateTrials(
                    _config.numMixedLeftTargetRounds,
                    _config.numMixedRightTargetRounds,
                    _config.numMixedLeftNonTargetRounds,
                    _config.numMixedRightNonTargetRounds) as EFMatCountermandingTaskOnlyAssessment;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddTargetPracticeDataset()
        {
            // Target datasets pass 0 non-targets and non-target datasets pass 0 targets; the
            // subclasses ignore the other argument, and each side count is used for both left and
            // right.
            EFMatCountermandingDatasetTargetPractice dataset =
                new EFMatCountermandingDatasetTargetPractice().CreateTrials(
                    _config.numPracticeRoundsEachSide, 0) as EFMatCountermandingDatasetTargetPractice;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddTargetRemedialDataset()
        {
            // Remedial practice uses the same count as practice but gets its own generated
            // sequence and its own key.
            EFMatCountermandingDatasetTargetRemedialPractice dataset =
                new EFMatCountermandingDatasetTargetRemedialPractice().CreateTrials(
                    _config.numPracticeRoundsEachSide, 0) as EFMatCountermandingDatasetTargetRemedialPractice;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddTargetAssessmentDataset()
        {
            // Assessment is sized by numTrainingRoundsEachSide, while practice and remedial use
            // numPracticeRoundsEachSide.
            EFMatCountermandingDatasetTargetAssessment dataset =
                new EFMatCountermandingDatasetTargetAssessment().CreateTrials(
                    _config.numTrainingRoundsEachSide, 0) as EFMatCountermandingDatasetTargetAssessment;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddNonTargetPracticeDataset()
        {
            EFMatCountermandingDatasetNonTargetPractice dataset =
                new EFMatCountermandingDatasetNonTargetPractice().CreateTrials(
                    0, _config.numPracticeRoundsEachSide) as EFMatCountermandingDatasetNonTargetPractice;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddNonTargetRemedialDataset()
        {
            EFMatCountermandingDatasetNonTargetRemedialPractice dataset =
                new EFMatCountermandingDatasetNonTargetRemedialPractice().CreateTrials(
                    0, _config.numPracticeRoundsEachSide) as EFMatCountermandingDatasetNonTargetRemedialPractice;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddNonTargetAssessmentDataset()
        {
            EFMatCountermandingDatasetNonTargetAssessment dataset =
                new EFMatCountermandingDatasetNonTargetAssessment().CreateTrials(
                    0, _config.numTrainingRoundsEachSide) as EFMatCountermandingDatasetNonTargetAssessment;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddMixedPracticeDataset()
        {
            EFMatCountermandingDatasetMixedPractice dataset =
                new EFMatCountermandingDatasetMixedPractice().CreateTrials(
                    _config.numMixedPracticeLeftTargetRounds,
                    _config.numMixedPracticeRightTargetRounds,
                    _config.numMixedPracticeLeftNonTargetRounds,
                    _config.numMixedPracticeRightNonTargetRounds) as EFMatCountermandingDatasetMixedPractice;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddMixedRemedialDataset()
        {
            // Mixed remedial reuses the four mixed practice counts.
            EFMatCountermandingDatasetMixedRemedialPractice dataset =
                new EFMatCountermandingDatasetMixedRemedialPractice().CreateTrials(
                    _config.numMixedPracticeLeftTargetRounds,
                    _config.numMixedPracticeRightTargetRounds,
                    _config.numMixedPracticeLeftNonTargetRounds,
                    _config.numMixedPracticeRightNonTargetRounds) as EFMatCountermandingDatasetMixedRemedialPractice;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddMixedAssessmentDataset()
        {
            EFMatCountermandingDatasetMixedAssessment dataset =
                new EFMatCountermandingDatasetMixedAssessment().CreateTrials(
                    _config.numMixedLeftTargetRounds,
                    _config.numMixedRightTargetRounds,
                    _config.numMixedLeftNonTargetRounds,
                    _config.numMixedRightNonTargetRounds) as EFMatCountermandingDatasetMixedAssessment;

            // add to our datasets             
            _datasets.Add(dataset.DatasetId, dataset);
        }
    }
}
