/*
 * Configures from a config and returns itself, so calls can be chained.
 */
namespace TaskPattern
{
    public interface ITaskItemConfigurator
    {
        ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config);
    }
}
