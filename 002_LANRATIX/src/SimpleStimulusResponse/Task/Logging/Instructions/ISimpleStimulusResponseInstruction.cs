/*
 * Empty marker interface for the instructions that the event logger's ReceiveInstructions accepts.
 */
namespace SimpleStimulusResponse.Task.Logging.Instructions
{
    public interface ISimpleStimulusResponseInstruction
    {
    }
}
