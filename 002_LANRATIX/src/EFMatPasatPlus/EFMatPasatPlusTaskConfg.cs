/*
 * Task configuration carrying only the stimulus data source's configuration.
 */
namespace EFMatPasatPlus
{
	using TaskPattern;

	public class EFMatPasatPlusTaskConfg : ITaskConfig
	{
		public EFMatPasatPlusStimulusDataSourceConfig stimulusDataSourceConfig;
	}
}
