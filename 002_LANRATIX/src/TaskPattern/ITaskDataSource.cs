/*
 * Declares only a Configure method taking an ITaskDataSourceConfig.
 */
namespace TaskPattern
{
    public interface ITaskDataSource
    {
        void Configure(ITaskDataSourceConfig config);
    }
}
