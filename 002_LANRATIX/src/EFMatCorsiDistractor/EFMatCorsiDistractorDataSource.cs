using System.Collections.Generic;

using TaskPattern;
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// Data source configuration.
	/// </summary>
	public class EFMatCorsiDistractorDataSourceConfig : EFMatCongruency.EFMatCongruencyDataSourceConfig
	{
		public EFMatCorsiDistractorDatasetConfig DatasetConfig = new EFMatCorsiDistractorDatasetConfig();
	}

	/// <summary>
	/// Can be used to create and provide an assessment dataset. No practice or learning datasets are needed for EFMatCorsiDistractor.
	/// </summary>
	public class EFMatCorsiDistractorDataSource : EFMatCongruency.EFMatCongruencyDataSource, ITaskDataSource
	{
		private Dictionary<string, EFMatCorsiDistractorDataset> _datasets;

		/// <summary>
		/// Configure must receive an EFMatCorsiDistractorDataSourceConfig. For any other type this
		/// is null and AddAssessmentDataset cannot read DatasetConfig.
		/// </summary>
		private EFMatCorsiDistractorDataSourceConfig DistractorConfig
		{
			get
			{
				return Config as EFMatCorsiDistractorDataSourceConfig;
			}
		}

		protected override void CreateDataSets()
		{
			_datasets = new Dictionary<string, EFMatCorsiDistractorDataset>();
			AddAssessmentDataset();
		}

		private void AddAssessmentDataset()
		{
			EFMatCorsiDistractorDataset dataset = new EFMatCorsiDistractorDataset(DistractorConfig.DatasetConfig);
			_datasets.Add("assessment", dataset);
		}

		public override EFMatCongruencyDataset DatasetWithKey(string key)
		{
			// Only "assessment" is present. Any other key throws KeyNotFoundException.
			return _datasets[key];
		}
	}
}
