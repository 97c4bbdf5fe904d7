/*
 * Empty marker type for what a responder outputs.
 */
namespace TaskPattern
{
    public interface ITaskResponderOutput
    {
    }
}
