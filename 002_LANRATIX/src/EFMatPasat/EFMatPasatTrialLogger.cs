/*
 * Writes a general log for the summing task: a Start event, one Trial event per result and an End
 * event. AddResults opens the log on demand if BeginTrialLogger has not run. It reads trialIndex
 * from the item configurator given through SetItemConfig, which must be set first. The trial at
 * index 0 records only the cue and its presentation time; later trials add the previous number,
 * the answer options, the response, correctness and timing.
 */
using UnityEngine;
using TaskPattern;
using LightJson;
using RALNOFEN.IO;
using RALNOFEN.Utility;
using EFMat;

namespace EFMatPasat {
    public class EFMatPasatTrialLogger : EFMat.EFMatTrialLogger {
        private GeneralPartLog TrialLog;

        private EFMatPasatItemConfigurator itemConfigurator;


        public override void BeginTrialLogger() {
            string taskName = "EFMatPasat";
            TrialLog = LogManager.CreateGeneralLog(taskName, serializedStageInfo, serializedScriptContext, null);
            TrialLog.LogJsonObject(new JsonObject {
                {"Event", "Start"},
                {"Time", Epoch.Time}
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            // Taken on entry and used as the response moment for both ResponseTime and
            // ReactionTime.
            double responseTime = Epoch.Time;
            EFMatPasatTaskTrialResult result = taskTrialResult as EFMatPasatTaskTrialResult;

            if (TrialLog == null) {
                BeginTrialLogger();
            }

            if (itemConfigurator.trialIndex == 0) {
                TrialLog.LogJsonObject(new JsonObject {
                    {"Event", "Trial"},
                    {"TrialNumber", itemConfigurator.trialIndex},
                    {"CurrentCue", result.currentCue},
                    {"PresentationTime", result.presentationTime}
                });
            }
            else {
                // E.g. presented at 100.2 and logged at 101.5 gives a ReactionTime of 1.3, in the
                // units of Epoch.Time.
                TrialLog.LogJsonObject(new JsonObject {
                    {"Event", "Trial"},
                    {"TrialNumber", itemConfigurator.trialIndex},
                    {"CurrentCue", result.currentCue},
                    {"PreviousNumber", result.previousNumber},
                    {"CorrectSum", result.correctSum},
                    {"SetOfAnswerOptions", result.setOfAnswerOptions},
                    {"PresentationTime", result.presentationTime},
                    {"ResponseTime", responseTime},
                    {"ReactionTime", responseTime - result.presentationTime},
                    {"CorrectlyAnswered", result.isCorrect},
                    {"Response", result.selectedAnswer},
                    {"TimedOut", result.timedOut}
                });
            }

        }

        public override void EndTrialLogger() {
            // Needs TrialLog, so BeginTrialLogger or an earlier AddResults must have run.
            TrialLog.LogJsonObject(new JsonObject {
                {"Event", "End"},
                {"Time", Epoch.Time}
            });
        }

        public void SetItemConfig(EFMatPasatItemConfigurator itemConfig) {
            itemConfigurator = itemConfig;
        }
    }
}
