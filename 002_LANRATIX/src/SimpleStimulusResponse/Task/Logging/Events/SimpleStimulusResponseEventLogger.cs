/*
 * Holds the current trial's events in a dictionary keyed by name. Logging instructions are handed
 * to an interpreter that is built with this logger, so it reads this same log and adds derived
 * entries beside the raw events.
 */
using System.Collections.Generic;
using SimpleStimulusResponse.Task.Logging.Instructions;

namespace SimpleStimulusResponse.Task.Logging.Events
{

/// <summary>
/// Keeps track of given SSRResponseData during the task. Receives Instructions from the SSR Task on what to log
/// and how to log it.
/// </summary>
public class SimpleStimulusResponseEventLogger : ISimpleStimulusResponseEventLogger
{

    public Dictionary<string, ISimpleStimulusResponseEvent> EventLog {get; private set;} = new Dictionary<string, ISimpleStimulusResponseEvent>();


    private SimpleStimulusResponseInstructionInterpreter instructionInterpreter;

    public SimpleStimulusResponseEventLogger()
    {
        instructionInterpreter = new SimpleStimulusResponseInstructionInterpreter(this);
    }


    public void LogEvent(string eventKey, ISimpleStimulusResponseEvent ssrEvent)
    {
        // Add throws on a key already present, so each key can be logged only once until ClearLog.
        EventLog.Add(eventKey, ssrEvent);
    }


    public void ReceiveInstructions(List<Instructions.ISimpleStimulusResponseInstruction> instructions)
    {
        instructionInterpreter.InterpretInstructions(instructions);
        
    }

    public void ClearLog()
    {
        EventLog.Clear();
    }

    /// <summary>
    /// Looks the key up in whichever dictionary is passed, not necessarily EventLog, and returns
    /// null when the key is absent.
    /// </summary>
    public ISimpleStimulusResponseEvent GetEvent(string key, Dictionary<string, ISimpleStimulusResponseEvent> eventLog)
    {
        if(eventLog.ContainsKey(key))
        {
            return eventLog[key];
        }

        return null;
    } 
}
}
