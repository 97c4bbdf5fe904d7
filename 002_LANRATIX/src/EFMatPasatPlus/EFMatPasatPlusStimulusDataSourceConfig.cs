/*
 * Empty configuration type for the stimulus data source's Configure.
 */
namespace EFMatPasatPlus
{
	public class EFMatPasatPlusStimulusDataSourceConfig : TaskPattern.ITaskDataSourceConfig
	{
	}
}
