/*
 * Holds the settings EFMatFluencyDataSource reads when it chooses and builds its assessment
 * dataset.
 */
using TaskPattern;

namespace EFMatFluency
{
	public class EFMatFluencyDataSourceConfig : ITaskDataSourceConfig
	{
		public bool   randomSetFirst;
	    public EFMatFluencyTaskConfig.FluencyDatasetList datasetList;
		/// <summary>
		/// This value is multiplied by 1000 before the combined dataset uses it.
		/// </summary>
		public double durationPerSet = 10;
	}
}
