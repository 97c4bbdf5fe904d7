/*
 * Builds a task from a builder config, or rebuilds one from it.
 */
namespace TaskPattern
{
    public interface ITaskBuilder
    {
        ITask Build(ITaskBuilderConfig builderConfig);

        ITask Rebuild(ITaskBuilderConfig builderConfig);
    }
}
