/*
 * Builds the rule-switch task's trial datasets from its config and returns them by key.
 * CreateDataSets copies preTaskTime first, because every Add* helper passes PreTaskTime into
 * CreateTrials. In task-only mode it adds one dataset and stops. Otherwise it walks the color,
 * shape and mixed blocks in that order and adds practice, its remedial set and the assessment as
 * the flags allow. The mixed assessment is added on every run that is not task-only. Each dataset
 * is stored under its own DatasetId, and DatasetWithKey reads that dictionary, so CreateDataSets
 * must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDataSource : EFMatCongruencyDataSource
    {
        /// <summary>
        /// CreateDataSets fills this, and it is null until then. Dictionary.Add throws if two
        /// datasets report the same DatasetId, so every dataset built in one run needs a distinct
        /// id.
        /// </summary>
        private Dictionary<string, EFMatCongruencyDataset> _datasets;

        /// <summary>
        /// This is null when Config is not an EFMatRuleSwitchDataSourceConfig, and then the first
        /// config read in CreateDataSets throws a NullReferenceException.
        /// </summary>
        private EFMatRuleSwitchDataSourceConfig _config => Config as EFMatRuleSwitchDataSourceConfig;
        public double PreTaskTime { get; private set; }

        protected override void CreateDataSets()
        {
            _datasets = new Dictionary<string, EFMatCongruencyDataset>();
            PreTaskTime = _config.preTaskTime;

			// Task-only mode ignores every enable flag and also skips the mixed assessment that is
			// added at the end.
			if (_config.taskOnly) { AddTaskOnlyTask(); return; }

            // Remedial depends on practice: with enableColorPractice off, enableColorRemedial has
            // no effect. The shape and mixed blocks below follow the same rule.
            if (_config.enableColorPractice)
            {
				AddColorPracticeDataset();
				if (_config.enableColorRemedial) { AddColorRemedialDataset(); }
			}

			if (_config.enableColorAssessment) { AddColorAssessmentDataset(); }

            if (_config.enableShapePractice)
            {
				AddShapePracticeDataset();
				if (_config.enableShapeRemedial) { AddShapeRemedialDataset(); }
			}

			if (_config.enableShapeAssessment) { AddShapeAssessmentDataset(); }

            if (_config.enableMixedPractice)
            {
				AddMixedPracticeDataset();
				if (_config.enableMixedRemedial) { AddMixedRemedialDataset(); }
			}

			// No flag gates this call, so every run that is not task-only ends with the mixed
			// assessment dataset.
			AddAssessmentDataset();
		}

		public override EFMatCongruencyDataset DatasetWithKey(string key)
        {
            // The indexer throws KeyNotFoundException for an unknown key, and it fails on the null
            // dictionary if CreateDataSets has not run.
            return _datasets[key];
        }

        private void AddTaskOnlyTask()
        {
            // colorFirst comes from the firstAssessment enum, not from the config's
            // colorFirstAssessment bool.
            var colorFirst = _config.firstAssessment == EFMatCongruencyDatasetItem.FirstAssessment.Colors;
            bool preDoneInSet = true;
            // The arguments map by position to CreateTrials(preTaskTime, colorFirstAssessment,
            // mixedSetCount, colorProblemCount, shapeProblemCount, isOnlyOne), and preDoneInSet
            // fills isOnlyOne. The as-cast yields null if the returned object is not that subtype,
            // and reading DatasetId would then throw.
            var dataset = new EFMatRuleSwitchDatasetTaskOnly().CreateTrials(PreTaskTime, colorFirst,
                                                                _config.mixedAssessmentSets,
                                                                _config.colorAssessmentSets,
                                                                _config.shapeAssessmentSets,
                                                                preDoneInSet) as EFMatRuleSwitchDatasetTaskOnly;

            _datasets.Add(dataset.DatasetId, dataset);
        }

        private void AddColorPracticeDataset()
        {
            // Practice and remedial datasets receive only the pre-task time. The set counts and
            // the color-first order go only to the assessment-style datasets.
            var dataset = new EFMatRuleSwitchDatasetColorPractice().CreateTrials(PreTaskTime) as EFMatRuleSwitchDatasetColorPractice;
            _datasets.Add(dataset.DatasetId, dataset);
        }

        private void AddColorRemedialDataset()
        {
            var dataset = new EFMatRuleSwitchDatasetColorRemedial().CreateTrials(PreTaskTime) as EFMatRuleSwitchDatasetColorRemedial;
            _datasets.Add(dataset.DatasetId, dataset);
        }

        private void AddColorAssessmentDataset()
        {

            bool colorFirst = _config.firstAssessment == EFMatCongruencyDatasetItem.FirstAssessment.Colors;
            bool preDoneInSet = true;
            var dataset = new EFMatRuleSwitchDatasetColorAssessment().CreateTrials(PreTaskTime, colorFirst,
                                                                _config.mixedAssessmentSets,
                                                                _config.colorAssessmentSets,
                                                                _config.shapeAssessmentSets,
                                                                preDoneInSet) as EFMatRuleSwitchDatasetColorAssessment;

            _datasets.Add(dataset.DatasetId, dataset);
        }

        private void AddShapePracticeDataset()
        {
            var dataset = new EFMatRuleSwitchDatasetShapePractice().CreateTrials(PreTaskTime) as EFMatRuleSwitchDatasetShapePractice;
            _datasets.Add(dataset.DatasetId, dataset);
        }

        private void AddShapeRemedialDataset()
        {
            var dataset = new EFMatRuleSwitchDatasetShapeRemedial().CreateTrials(PreTaskTime) as EFMatRuleSwitchDatasetShapeRemedial;
            _datasets.Add(dataset.DatasetId, dataset);
        }

        private void AddShapeAssessmentDataset()
        {
            bool colorFirst = _config.firstAssessment == EFMatCongruencyDatasetItem.FirstAssessment.Colors;
            bool preDoneInSet = true;
            var dataset = new EFMatRuleSwitchDatasetShapeAssessment().CreateTrials(PreTaskTime, colorFirst,
                                                                _config.mixedAssessmentSets,
                                                                _config.colorAssessmentSets,
                                                                _config.shapeAssessmentSets,
                                                                preDoneInSet) as EFMatRuleSwitchDatasetShapeAssessment;

            _datasets.Add(dataset.DatasetId, dataset);
        }

        private void AddMixedPracticeDataset()
        {
            var dataset = new EFMatRuleSwitchDatasetMixedPractice().CreateTrials(PreTaskTime) as EFMatRuleSwitchDatasetMixedPractice;
            _datasets.Add(dataset.DatasetId, dataset);
        }

        private void AddMixedRemedialDataset()
        {
            var dataset = new EFMatRuleSwitchDatasetMixedRemedial().CreateTrials(PreTaskTime) as EFMatRuleSwitchDatasetMixedRemedial;
            _datasets.Add(dataset.DatasetId, dataset);
        }

        private void AddAssessmentDataset()
        {
            bool colorFirst = _config.firstAssessment == EFMatCongruencyDatasetItem.FirstAssessment.Colors;
            bool preDoneInSet = true;
            // The arguments are the same as for the task-only, color and shape assessments, so all
            // four assessment-style datasets get identical set counts and the same color-first
            // value.
            var dataset = new EFMatRuleSwitchDatasetMixedAssessment().CreateTrials(PreTaskTime, colorFirst,
                                                                _config.mixedAssessmentSets,
                                                                _config.colorAssessmentSets,
                                                                _config.shapeAssessmentSets,
                                                                preDoneInSet) as EFMatRuleSwitchDatasetMixedAssessment;

            _datasets.Add(dataset.DatasetId, dataset);
        }
    }
}
