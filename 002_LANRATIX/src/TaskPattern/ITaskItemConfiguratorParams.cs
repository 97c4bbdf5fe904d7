/*
 * Empty marker type for item configurator parameters.
 */
namespace TaskPattern
{
    public interface ITaskItemConfiguratorParams
    {
    }
}
