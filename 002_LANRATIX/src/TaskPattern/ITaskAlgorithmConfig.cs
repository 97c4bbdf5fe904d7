/*
 * Empty marker type for an algorithm's configuration.
 */
namespace TaskPattern
{
    public interface ITaskAlgorithmConfig
    {
    }
}
