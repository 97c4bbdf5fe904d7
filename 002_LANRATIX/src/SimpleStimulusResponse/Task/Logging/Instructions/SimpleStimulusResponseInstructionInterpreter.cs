/*
 * Turns a list of logging instructions into new event log entries. An equivalent instruction
 * copies an existing event under another name. A reaction time instruction subtracts two logged
 * times, converts the unit, rounds to significant figures and logs the result as a string under
 * "reactionTime". Unrecognized instructions are reported as errors and skipped.
 */
using System;
using System.Collections.Generic;
using SimpleStimulusResponse.Task.Logging.Events;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Logging.Instructions
{
/// <summary>
/// Parses SimpleStimulusResponseInstructions and calls relevant objects to do things with the gathered
/// data
/// </summary>
public class SimpleStimulusResponseInstructionInterpreter
{
    private SimpleStimulusResponseEventLogger eventLogger;

    public SimpleStimulusResponseInstructionInterpreter(SimpleStimulusResponseEventLogger eventLogger)
    {
        this.eventLogger = eventLogger;
    }

    public void InterpretInstructions(List<ISimpleStimulusResponseInstruction> instructions)
    {
        foreach(ISimpleStimulusResponseInstruction  instr in instructions)
        {
            if(instr is SimpleStimulusResponseEquivalentInstruction equivInstr)
            {
                ISimpleStimulusResponseEvent equivEvent = eventLogger.GetEvent(equivInstr.EquivalentKey, eventLogger.EventLog);
                // A missing source key gives a null event, which is still logged under LogName.
                eventLogger.LogEvent(equivInstr.LogName, equivEvent);

            }

            else if(instr is SimpleStimulusResponseReactionTimeInstruction reactionInstr)
            {
                ISimpleStimulusResponseTimeEvent startEvent = eventLogger.GetEvent(reactionInstr.StartKey, eventLogger.EventLog) as ISimpleStimulusResponseTimeEvent;
                ISimpleStimulusResponseTimeEvent endEvent = eventLogger.GetEvent(reactionInstr.EndKey, eventLogger.EventLog) as ISimpleStimulusResponseTimeEvent;
                
                if(startEvent == null || endEvent == null)
                {
                    Debug.LogError("Could not calculate reaction time as an event is null.");
                    // This returns from the whole method, so the instructions after this one in
                    // the list are not processed.
                    return;
                }

                double reactionTime = (endEvent.Time - startEvent.Time);

                // The difference is divided by 1000 for "s", so logged times are treated as
                // milliseconds. An unknown unit is reported, and the millisecond value is kept.
                switch(reactionInstr.Unit)
                {
                    case "ms":
                        break;

                    case "s":
                        reactionTime = reactionTime / 1000;
                        break;

                    default:
                        Debug.LogError("Unrecognized unit for reaction time: " + reactionInstr.Unit);
                        break;
                }

                string reactionTimeString = $"{RoundToSignificantDigits(reactionTime, reactionInstr.SignificantFigures)}";
                SimpleStimulusResponseValueEvent reactionTimeEvt = new SimpleStimulusResponseValueEvent(reactionTimeString);
                // The key is fixed rather than taken from the instruction, and the feedback
                // placeholder [reactionTime] reads it.
                eventLogger.LogEvent("reactionTime", reactionTimeEvt);
            }

            else
            {
                Debug.LogError($"Unrecognized instruction for SSR logger: {instr.GetType()}");
            }

        }

        
    }


    private double RoundToSignificantDigits(double d, int digits)
    {
        // Zero is returned directly because Log10(0) is negative infinity.
        if(d == 0)
            return 0;
        
        // The scale is the power of ten just above the magnitude, so d / scale lies in [0.1, 1),
        // and rounding it to digits decimals keeps that many significant digits. For example,
        // 412.37 has Log10 of about 2.615; floor gives 2, plus 1 gives a scale of 1000, and
        // Round(0.41237, 3) is 0.412, which times 1000 gives 412.
        double scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(d))) + 1);
        return scale * Math.Round(d / scale, digits);
    }
}
}
