/*
 * Builds the flanker trial sets chosen by the config and hands them out by key. CreateDataSets
 * replaces the dictionary. With taskOnly set it builds only "taskOnly"; otherwise it builds
 * optional "practice" and "remedial" sets before an "assessment" set, which is always built.
 */
using System.Collections.Generic;
using RALNOFEN.Scripts;
using DG.Tweening;
using UnityEngine;
using RALNOFEN.Utility;

namespace EFMatFlanker
{
	public class EFMatFlankerDataSource : EFMatCongruency.EFMatCongruencyDataSource
	{
		private Dictionary<string, EFMatCongruency.EFMatCongruencyDataset> _datasets;

		private EFMatFlankerDataSourceConfig _config { get { return Config as EFMatFlankerDataSourceConfig; } }

		protected override void CreateDataSets()
		{
			_datasets = new Dictionary<string, EFMatCongruency.EFMatCongruencyDataset>();

			// taskOnly takes precedence and returns before the practice, remedial and assessment
			// sets are considered.
			if (_config.taskOnly)
			{
				AddTaskOnlyTask();
				return;
			}
			if (_config.enablePractice)
			{
				AddPracticeDataset();
				// Remedial is built only when practice is enabled, so enableRemedial on its own
				// has no effect.
				if (_config.enableRemedial)
				{
					AddRemedialDataset();
				}
			}
			AddAssessmentDataset();
		}

		public override EFMatCongruency.EFMatCongruencyDataset DatasetWithKey(string key)
		{
			// Indexer lookup, so a key that was not built, such as "practice" when enablePractice
			// is false, throws KeyNotFoundException.
			return _datasets[key];
		}

		private void AddTaskOnlyTask()
		{
			_datasets.Add("taskOnly", new EFMatFlankerDatasetMixedAssessment().CreateTrials(_config.assessmentRoundsPerStim));
		}

		private void AddPracticeDataset()
		{
			_datasets.Add("practice", new EFMatFlankerDatasetMixedPractice().CreateTrials(_config.practiceRoundsPerStim));
		}

		private void AddRemedialDataset()
		{
			// The remedial set is sized by the practice round count.
			_datasets.Add("remedial", new EFMatFlankerDatasetMixedRemedial().CreateTrials(_config.practiceRoundsPerStim));
		}

		private void AddAssessmentDataset()
		{
			_datasets.Add("assessment", new EFMatFlankerDatasetMixedAssessment().CreateTrials(_config.assessmentRoundsPerStim));
		}
	}
}
