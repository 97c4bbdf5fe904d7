/*
 * Empty marker type for a data source's configuration.
 */
namespace TaskPattern
{
    public interface ITaskDataSourceConfig
    {
    }
}
