/*
 * Empty marker type for a responder's configuration.
 */
namespace TaskPattern
{
    public interface ITaskResponderConfig
    {
    }
}
