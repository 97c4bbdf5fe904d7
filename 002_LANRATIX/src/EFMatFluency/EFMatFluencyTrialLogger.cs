/*
 * Writes a per-trial log for fluency: a Start event, one Trial event per result, and an End event.
 * BeginTrialLogger creates the log, and AddResults calls it when no log exists yet, so results may
 * arrive first. SetItemConfig must be called before AddResults, because each trial's number is
 * read from the item configurator.
 */
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency 
{
    public class EFMatFluencyTrialLogger : EFMatTrialLogger
    {
        private GeneralPartLog TrialLog;
        private EFMatFluencyItemConfigurator itemConfigurator;

        public override void BeginTrialLogger()
        {
            string trialLogName = "EFMatFluency";
            TrialLog = LogManager.CreateGeneralLog(trialLogName, serializedStageInfo, serializedScriptContext);
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Start"},
                {"Time", Epoch.Time}
            });            
        }
        
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            EFMatFluencyTaskTrialResult rslt = taskTrialResult as EFMatFluencyTaskTrialResult;
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }
            
            // One entry per result, holding the operands, operation, expected and chosen answers,
            // answer options, timings and outcome flags.
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Trial"},
                {"TrialNumber", itemConfigurator.trialIndex},
                {"Num1", rslt.num1},
                {"Num2", rslt.num2},
                {"Operation", rslt.operationSymbol},
                {"CorrectAnswer", rslt.correctAnswer},
                {"SetOfAnswerOptions", rslt.setOfAnswerOptions},
                {"TrialStartTime", rslt.trialStartTime},
                {"PresentationTime", rslt.presentationTime},
                {"ResponseTime", rslt.responseTime},
                {"ReactionTime", rslt.reactionTime},
                {"CorrectlyAnswered", rslt.isCorrect},
                {"Response", rslt.selectedAnswer},
                {"TimedOut", rslt.timedOut}
            });
        }

        public override void EndTrialLogger()
        {
            // Needs the log to exist, so BeginTrialLogger or AddResults must have run first.
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "End"},
                {"Time", Epoch.Time}
            });

        }

        public void SetItemConfig(EFMatFluencyItemConfigurator itemConfig)
        {
            itemConfigurator = itemConfig;
        }
    }
}
