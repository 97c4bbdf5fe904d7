/*
 * Builds and serves the trial datasets for the magnitude task, keyed by name. CreateDataSets fills
 * a fresh dictionary. With taskOnly set it adds a single "taskOnly" dataset for the configured
 * number set; otherwise it adds a practice and an assessment dataset for whole numbers and for
 * each of four fraction sets. Every dataset is made by handing a number set and its label to a new
 * EFMatMagnitudeDataset, and DatasetWithKey looks them up afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using ZENTANOR;
using RALNOFEN;
using EFMatComparison;

namespace EFMatMagnitude {
	public class EFMatMagnitudeDataSource : EFMatComparisonDataSource {

		Dictionary<string, EFMatComparisonDataset> _datasets;
		EFMatMagnitudeDataSourceConfig _config { 
			get {
				return Config as EFMatMagnitudeDataSourceConfig;
			}
		}
		
		protected override void CreateDataSets() {
			// Recreated on every call, so repeated calls discard earlier datasets instead of
			// hitting duplicate keys.
			_datasets = new Dictionary<string, EFMatComparisonDataset>();
			// The early return means taskOnly mode holds only the "taskOnly" key; asking for
			// "WholeNumbers" then logs an error and gets null.
			if (_config.taskOnly) {
				AddTaskOnlyTask();
				return;
			}
			AddWholeNumbersPractice();
			AddWholeNumbers();
			AddFractionsPractice();
			AddFractions();
			AddFractionsPractice1();
			AddFractions1();
			AddFractionsPractice2();
			AddFractions2();
			AddFractionsPractice3();
			AddFractions3();
		}

		/// <summary>
		/// Unknown keys are logged and return null, so callers must handle a null dataset.
		/// </summary>
		public override EFMatComparisonDataset DatasetWithKey(string key) {
			if (!_datasets.ContainsKey(key)) {
				Debug.LogError("[EFMatMagnitudeDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
				return null;
			}
			return _datasets[key];
		}

		void AddTaskOnlyTask() {
			// Uses the same assessment number sets as the named assessment datasets; a label
			// outside the five cases falls back to whole numbers.
			switch(_config.numberSetLabel) {
				case EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers:
				AddDataset("taskOnly", new EFMatMagnitudeNumberSetAssessmentWholeNumbers(), EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers);
				break;
				case EFMatComparisonDatasetItem.NumberSetLabel.Fractions:
				AddDataset("taskOnly", new EFMatMagnitudeNumberSetAssessmentFractions(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions);
				break;
				case EFMatComparisonDatasetItem.NumberSetLabel.Fractions1:
				AddDataset("taskOnly", new EFMatMagnitudeNumberSetAssessmentFractions1(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions1);
				break;
				case EFMatComparisonDatasetItem.NumberSetLabel.Fractions2:
				AddDataset("taskOnly", new EFMatMagnitudeNumberSetAssessmentFractions2(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions2);
				break;
				case EFMatComparisonDatasetItem.NumberSetLabel.Fractions3:
				AddDataset("taskOnly", new EFMatMagnitudeNumberSetAssessmentFractions3(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions3);
				break;
				default:
				Debug.Log("[EFMatMagnitudeDataSource] - Could not select a stimType, choosing whole numbers as default.");
				AddDataset("taskOnly", new EFMatMagnitudeNumberSetAssessmentWholeNumbers(), EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers);
				break;
			}
		}

		void AddWholeNumbersPractice() {
			AddDataset("Practice_WholeNumbers", new EFMatMagnitudeNumberSetPracticeWholeNumbers(), EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers);
		}
		void AddWholeNumbers() {
			AddDataset("WholeNumbers", new EFMatMagnitudeNumberSetAssessmentWholeNumbers(), EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers);
		}
		
		void AddFractionsPractice() {
			AddDataset("Practice_Fractions", new EFMatMagnitudeNumberSetPracticeFractions(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions);
		}
		void AddFractions() {
			AddDataset("Fractions", new EFMatMagnitudeNumberSetAssessmentFractions(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions);
		}

		void AddFractionsPractice1() {
			AddDataset("Practice_Fractions1", new EFMatMagnitudeNumberSetPracticeFractions1(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions1);
		}
		void AddFractions1() {
			AddDataset("Fractions1", new EFMatMagnitudeNumberSetAssessmentFractions1(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions1);
		}

		void AddFractionsPractice2() {
			AddDataset("Practice_Fractions2", new EFMatMagnitudeNumberSetPracticeFractions2(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions2);
		}
		void AddFractions2() {
			AddDataset("Fractions2", new EFMatMagnitudeNumberSetAssessmentFractions2(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions2);
		}

		void AddFractionsPractice3() {
			AddDataset("Practice_Fractions3", new EFMatMagnitudeNumberSetPracticeFractions3(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions3);
		}
		void AddFractions3() {
			AddDataset("Fractions3", new EFMatMagnitudeNumberSetAssessmentFractions3(), EFMatComparisonDatasetItem.NumberSetLabel.Fractions3);
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each key may be added only once per
		/// CreateDataSets call; a new builder is made for every dataset.
		/// </summary>
		void AddDataset(string key, IEFMatMagnitudeNumberSet numberSet, EFMatComparisonDatasetItem.NumberSetLabel numberSetLabel) {
			var builder = new EFMatMagnitudeDataset();
			_datasets.Add(key, builder.CreateTrials(numberSet, numberSetLabel));
		}

	}

	/// <summary>
	/// The data source reads taskOnly and the inherited numberSetLabel; the tutorial, practice and
	/// remedial flags default to true.
	/// </summary>
	public class EFMatMagnitudeDataSourceConfig : EFMatComparisonDataSourceConfig {
		public bool taskOnly;

		public bool enableTutorial = true;
		public bool enablePractice = true;
		public bool enableRemedial = true;
	}

	public class EFMatMagnitudeTrialBuilder {
	}
}
