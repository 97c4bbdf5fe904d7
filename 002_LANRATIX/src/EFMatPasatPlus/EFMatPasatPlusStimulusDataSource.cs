/*
 * Data source whose Configure accepts any config and does nothing.
 */
namespace EFMatPasatPlus
{
	public class EFMatPasatPlusStimulusDataSource : TaskPattern.ITaskDataSource
	{
		public void Configure(TaskPattern.ITaskDataSourceConfig config)
		{
		}
	}
}
