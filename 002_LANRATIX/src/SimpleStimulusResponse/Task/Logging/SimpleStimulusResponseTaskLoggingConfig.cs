/*
 * Holds the logging setup for the Start, Trial and End records. It lists the event keys copied
 * into each record, the instructions given to the begin and end event loggers, and the resource
 * keys read from the stimulus resources.
 */
using System.Collections.Generic;
using LightJson;
using SimpleStimulusResponse.Task.Logging.Instructions;

namespace SimpleStimulusResponse.Task.Logging
{
    public class SimpleStimulusResponseTaskLoggingConfig
    {
        public JsonArray beginKeys;
        public List<ISimpleStimulusResponseInstruction> beginInstructions;
        public JsonArray trialKeys;
        public List<ISimpleStimulusResponseInstruction> trialInstructions;
        public SimpleStimulusResponseReactionTimeInstruction reactionTimeInstruction;
        public JsonArray endKeys;
        public List<ISimpleStimulusResponseInstruction> endInstructions;
        public JsonArray resourceKeys;
    }
}
