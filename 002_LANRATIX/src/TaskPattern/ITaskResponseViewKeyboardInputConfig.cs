/*
 * Empty marker type for keyboard input settings of a response view.
 */
namespace TaskPattern
{
    public interface ITaskResponseViewKeyboardInputConfig
    {
    }
}
