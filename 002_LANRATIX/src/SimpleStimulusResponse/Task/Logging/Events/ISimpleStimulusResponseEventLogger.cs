/*
 * Logger contract: LogEvent records an event under a string key, ReceiveInstructions takes a list
 * of instructions, and ClearLog clears the log.
 */
using System.Collections.Generic;
using SimpleStimulusResponse.Task.Logging.Instructions;

namespace SimpleStimulusResponse.Task.Logging.Events
{
    public interface ISimpleStimulusResponseEventLogger
    {
        void LogEvent(string eventKey, ISimpleStimulusResponseEvent ssrEvent);

        void ReceiveInstructions(List<ISimpleStimulusResponseInstruction> instructions);

        void ClearLog();
    }
}
