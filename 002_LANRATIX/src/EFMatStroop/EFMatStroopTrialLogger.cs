/*
 * Writes a per-trial log for the Stroop task into a general log named EFMatStroop: a Start event,
 * one Trial event per answered or timed-out trial, and an End event. Trial values come from the
 * item configurator's current trial. SetItemConfig must therefore be called before the first
 * AddResults, and the configurator must still be on the trial being logged.
 */
using RALNOFEN.IO;
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using UnityEngine;


namespace EFMatStroop
{
    public class EFMatStroopTrialLogger : EFMatTrialLogger
    {
        /// <summary>
        /// BeginTrialLogger creates this log and AddResults opens it on demand; EndTrialLogger
        /// expects it to exist already.
        /// </summary>
        GeneralPartLog TrialLog;
        private EFMatStroopItemConfigurator itemConfigurator;

        public override void BeginTrialLogger()
        {
            string logName = "EFMatStroop";
            TrialLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext);
            TrialLog.LogJsonObject(new JsonObject()
            {
                {"Event", "Start"},
                {"Time", Epoch.Time}
            });
        }

        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            // Time is taken on entry and logged as ResponseTime, so reaction time here runs from
            // presentation to this call, not to result.responseTime.
            double endTime = Epoch.Time;

            EFMatStroopTaskTrialResult result = taskTrialResult as EFMatStroopTaskTrialResult;

            if (TrialLog == null)
            {
                BeginTrialLogger();
            }

            float leftValue = itemConfigurator.Trial().numberPair.Number1Value;
            EFMatComparison.EFMatComparisonDatasetItem.StimulusSize leftSize = itemConfigurator.Trial().leftStimulusSize;
            float rightValue = itemConfigurator.Trial().numberPair.Number2Value;
            EFMatComparison.EFMatComparisonDatasetItem.StimulusSize rightSize = itemConfigurator.Trial().rightStimulusSize;

            // Timed-out trials log a ReactionTime of -1, and IsSwitchTrial is always false for
            // trial index 0 whatever the result says.
            TrialLog.LogJsonObject(new JsonObject()
            {
                {"Event", "Trial"},
                {"TrialNumber", itemConfigurator.trialIndex},
                {"LeftValue", leftValue},
                {"LeftSize", leftSize.ToString()},
                {"RightValue",  rightValue},
                {"RightSize",  rightSize.ToString()},
                {"ProblemType",  itemConfigurator.Trial().problemType.ToString()},
                {"PresentationTime", result.presentationTime},
                {"ResponseTime",  endTime},
                {"ReactionTime",  result.timedOut ? -1 : endTime - result.presentationTime},
                {"IsSwitchTrial", itemConfigurator.trialIndex != 0 && result.isSwitchTrial},
                {"AnsweredCorrectly",  result.isCorrect},
                {"IsNoResponse",  result.timedOut}
            });
        }

        /// <summary>
        /// Needs TrialLog to exist, so BeginTrialLogger or AddResults must have run first.
        /// </summary>
        public override void EndTrialLogger()
        {
            TrialLog.LogJsonObject(new JsonObject() {{"Event", "End"}, {"Time", Epoch.Time}});
        }

        /// <summary>
        /// Turns a string such as 3/4 into its decimal value, 0.75 here, parsing both parts with
        /// the invariant culture; text without a slash is returned unchanged.
        /// </summary>
        private string ParseFractions(string fraction)
        {
            string num = "";
            string denom = "";
            bool slashReached = false;

            if (fraction.IndexOf('/') == -1)
            {
                return fraction;
            }
            
            for(int i = 0; i < fraction.Length; i++)
            {
                if (fraction[i] == '/')
                {
                    slashReached = true;
                    // Steps past the slash so it is not copied into the denominator.
                    i++;
                }
                if (!slashReached)
                {
                    num += fraction[i].ToString();
                }
                else
                {
                    denom += fraction[i].ToString();
                }
            }

            float decimalFraction = (float.Parse(num, System.Globalization.CultureInfo.InvariantCulture.NumberFormat))/(float.Parse(denom, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            return decimalFraction.ToString();
        }

        public void SetItemConfig(EFMatStroopItemConfigurator itemConfig)
        {
            itemConfigurator = itemConfig;
        }
    }
}
