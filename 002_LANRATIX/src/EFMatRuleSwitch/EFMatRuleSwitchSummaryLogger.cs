/*
 * Writes the session summary for the rule-switch task as one JSON object in the battery log. It
 * reads the accumulator output, so the accuracies and mean reaction times are meaningful only
 * after the accumulator's Output() has computed them.
 */
using TaskPattern;
using RALNOFEN.Utility;
using LightJson;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchSummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // Fields are read directly from this cast, so the output passed in must be the
            // rule-switch type.
            EFMatRuleSwitchAccumulatorOutput output = accumulatorOutput as EFMatRuleSwitchAccumulatorOutput;
            
            BatteryLog log = LogManager.GetBatteryLog();
            
            // The total hit and miss keys carry totalCorrect and totalIncorrect, which exclude
            // timed-out trials; those trials appear under the NoResponse keys. EndTime is taken
            // when this call runs, while StartTime and logName come from the base logger.
            log.LogJsonObject(logName, startTime, new JsonObject
            {
                { "Parameters", serializedScriptContext},
                { "TotalTrials", output.totalTrials },
                { "ColorHits", output.totalColorHits },
                { "ColorMisses", output.totalColorMisses },
                { "ColorNoResponse", output.totalColorNoResponses },
                { "ColorHitAccuracy", output.totalColorHitAccuracy },
                { "ColorHitAverageReactionTime" , output.totalColorHitAverageReactionTime},
                { "ShapeHits", output.totalShapeHits },
                { "ShapeMisses", output.totalShapeMisses },
                { "ShapeNoResponse", output.totalShapeNoResponses},
                { "ShapeHitAccuracy",output.totalShapeHitAccuracy},
                { "ShapeHitAverageReactionTime" , output.totalShapeHitAverageReactionTime},
                { "SwitchHits", output.totalSwitchHits},
                { "SwitchMisses", output.totalSwitchMisses},
                {"SwitchNoResponse", output.totalSwitchNoResponses},
                { "SwitchHitAccuracy", output.totalSwitchHitAccuracy},
                { "SwitchHitAverageReactionTime" , output.totalSwitchHitAverageReactionTime},
                { "NonSwitchHits", output.totalNonSwitchHits},
                { "NonSwitchMisses", output.totalNonSwitchMisses},
                {"NonSwitchNoResponse", output.totalNonSwitchNoResponses},
                { "NonSwitchHitAccuracy", output.totalNonSwitchHitAccuracy},
                { "NonSwitchHitAverageReactionTime" , output.totalNonSwitchHitAverageReactionTime},
                { "TotalHits", output.totalCorrect},
                { "TotalMisses", output.totalIncorrect},
                {"TotalNoResponse", output.totalNoResponse},
                { "TotalHitAccuracy", output.totalHitAccuracy},
                { "TotalHitAverageReactionTime" , output.totalHitAverageReactionTime},
                { "StartTime" ,startTime},
                { "EndTime" ,Epoch.Time}
            });
        }
    }
}
