/*
 * Turns a logging instructions object into a list of instruction objects. Each element of the
 * equivalents array becomes an equivalent instruction, in array order. A reactionTime object, if
 * present, adds one reaction time instruction at the end. The result is never null, since a null
 * input gives an empty list.
 */
using LightJson;
using SimpleStimulusResponse.Task.Logging.Instructions;
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation
{
    public class SimpleStimulusResponseInstructionJsonInterpreter : ISimpleStimulusResponseJsonInterpreter
    {
        public List<ISimpleStimulusResponseInstruction> InterpretInstructions(JsonObject instructions)
        {
            var instructionsCache = new List<ISimpleStimulusResponseInstruction>();

            if (instructions == null)
                return instructionsCache;

            //Equivalent instructions
            var equivArray = (JsonArray)instructions["equivalents"];
            if (equivArray != null)
            {
                foreach (var equivInstObj in equivArray)
                {
                    // Each element is cast to JsonObject and parsed by the instruction's own
                    // constructor.
                    var equivalentInstruction = new SimpleStimulusResponseEquivalentInstruction((JsonObject)equivInstObj);
                    instructionsCache.Add(equivalentInstruction);
                }
            }

            //Reaction time instruction
            var rtInstObj = (JsonObject)instructions["reactionTime"];
            if (rtInstObj != null)
            {
                var reactionInstruction = new SimpleStimulusResponseReactionTimeInstruction(rtInstObj);
                instructionsCache.Add(reactionInstruction);
            }

            return instructionsCache;
        }
    }
}
