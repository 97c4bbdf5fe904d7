/*
 * Empty marker type for an item configurator's configuration.
 */
namespace TaskPattern
{
    public interface ITaskItemConfiguratorConfig
    {
    }
}
