/*
 * Logs one JSON entry per rule-switch trial to a general log, between a Start event and an End
 * event. Trial details come from the item configurator set through SetItemConfig, and the response
 * comes from the trial result. AddResults opens the log itself if BeginTrialLogger was not called
 * first, and EndTrialLogger expects the log to be open already.
 */
using TaskPattern;
using RALNOFEN.Utility;
using LightJson;
using _EFMatBase;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTrialLogger : EFMatTrialLogger
    {
        private GeneralPartLog TrialLog;
        private EFMatRuleSwitchItemConfigurator itemConfigurator;

        public override void BeginTrialLogger()
        {
            string logName = "EFMatRuleSwitch";
            TrialLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext, null);
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Start"},
                {"Time", Epoch.Time}
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // The time is taken on entry and logged as the response time, so ReactionTime here is
            // measured up to this call rather than read from the result.
            double responseTime = Epoch.Time;
            EFMatRuleSwitchTaskTrialResult result = taskTrialResult as EFMatRuleSwitchTaskTrialResult;
            if (TrialLog == null) BeginTrialLogger();
            // A timed-out trial logs ReactionTime as -1 and IsNoResponse as true. IsCongruent is
            // true only for a Congruent trial type. ResponseColor and ResponseShape come from the
            // third and second items of the response tuple.
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Trial"},
                {"TrialNumber", itemConfigurator.trialIndex},
                {"ProblemType", itemConfigurator.Trial().problemType.ToString()},
                {"TargetColor", itemConfigurator.Trial().stimColor.ToString()},
                {"TargetShape", itemConfigurator.Trial().stimShape.ToString()},
                {
                    "IsCongruent",
                    itemConfigurator.Trial().trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent &&
                    true
                },
                {"ResponseColor", result.response.Item3.ToString()},
                {"ResponseShape", result.response.Item2.ToString()},
                {"IsCorrect", result.isCorrect},
                {"IsSwitchTrial", result.isSwitchTrial},
                {"PresentationTime", result.presentationTime},
                {"ResponseTime", responseTime},
                {"ReactionTime", result.timedOut ? -1 : responseTime - result.presentationTime},
                {"IsNoResponse", result.timedOut}
            });
        }

        public override void EndTrialLogger()
        {
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "End"},
                {"Time", Epoch.Time}
            });
        }

        /// <summary>
        /// Set this before the first AddResults, because every trial entry reads trialIndex and
        /// Trial() from it.
        /// </summary>
        public void SetItemConfig(EFMatRuleSwitchItemConfigurator itemConfig)
        {
            itemConfigurator = itemConfig;
        }
    }
}
