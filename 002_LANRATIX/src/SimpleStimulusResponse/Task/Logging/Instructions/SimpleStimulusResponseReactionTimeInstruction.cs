using LightJson;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Logging.Instructions
{

/// <summary>
/// Contains the information needed by a SimpleStimulusResponseEventLogger to log a particular
/// reaction time from the data point.
/// </summary>
public class SimpleStimulusResponseReactionTimeInstruction : ISimpleStimulusResponseInstruction
{
    /// <summary>
    /// The key in the EventLog in which to find the start time for the reaction time.
    /// </summary>
    public string StartKey { get; private set; }

    /// <summary>
    /// The key in the EventLog in which to find the end time for the reaction time.
    /// </summary>
    public string EndKey { get; private set; }

    /// <summary>
    /// The unit the reaction time is in.
    /// </summary>
    public string Unit { get; private set; }

    /// <summary>
    /// The number of significant figures to round the reaction time to.
    /// </summary>
    public int SignificantFigures {get; private set;}


    /// <summary>
    /// startKey and endKey are both required. Without them, every property keeps its default of
    /// null or zero. unit defaults to "ms" and sigFigs to 3.
    /// </summary>
    public SimpleStimulusResponseReactionTimeInstruction(JsonObject reactionTimeJO)
    {
        if(reactionTimeJO.ContainsKey("startKey") && reactionTimeJO.ContainsKey("endKey"))
        {
            StartKey = (string)reactionTimeJO.Get("startKey", "");
            EndKey = (string)reactionTimeJO.Get("endKey", "");
            Unit = (string)reactionTimeJO.Get("unit", "ms");
            SignificantFigures = (int)reactionTimeJO.Get("sigFigs", 3);
        }
        else
        {
            Debug.LogError("Invalid json object provided to reaction time instruction. Does not contain needed keys.");
        }
    }


}
}
