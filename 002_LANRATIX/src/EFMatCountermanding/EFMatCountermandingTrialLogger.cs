/*
 * Writes one JSON record per countermanding trial to a general log named EFMatCountermanding,
 * framed by Start and End events. For each trial it reads the current item from the configurator
 * given to SetItemConfig and maps its stim to a side and to a congruent or incongruent type. It
 * then records the response, correctness, timing and whether the type changed from the previous
 * trial. SetItemConfig must be called before the first result, since every trial lookup goes
 * through that configurator.
 */
using RALNOFEN.Utility;
using EFMat;
using EFMatCongruency;
using LightJson;
using TaskPattern;

namespace EFMatCountermanding
{
    public class EFMatCountermandingTrialLogger : EFMatTrialLogger
    {
        private GeneralPartLog TrialLog;

        private EFMatCountermandingItemConfigurator itemConfigurator;

        /// <summary>
        /// MAX marks that no trial has been logged yet; it is replaced after each trial.
        /// </summary>
        EFMatCongruencyDatasetItem.TrialType previousTrialType = EFMatCongruencyDatasetItem.TrialType.MAX;

        public override void BeginTrialLogger()
        {
            //Log to file

            var logName = "EFMatCountermanding";
            TrialLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext);

            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Start"},
                {"Time", Epoch.Time}
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Opens the log, writing its Start event, if AddResults runs before BeginTrialLogger.
            if (TrialLog == null) { BeginTrialLogger(); }
            // Response time is the moment the result is logged, not a time taken from the trial
            // output.
            double responseTime = Epoch.Time;

            var trial = taskTrialResult as EFMatCountermandingTaskTrialResult;

            // A trial counts as a switch when it is not the first and its type differs from the
            // last logged one, such as Congruent followed by Incongruent. Reaction time is log
            // time minus presentation time, or -1 on timeout.
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Trial"},
                {"TrialNumber", (double)itemConfigurator.trialIndex},
                {"ProblemType", GetTrialType().ToString()},
                {"StimPos", GetStimPos().ToString()},
                {"ResponsePos", trial.response.ToString()},
                {"IsCorrect", trial.isCorrect},
                {"TimedOut", trial.timedOut},
                {"IsSwitchTrial", itemConfigurator.trialIndex != 0 && previousTrialType != GetTrialType()},
                {"PresentationTime", trial.presentationTime},
                {"ResponseTime", responseTime},
                {"ReactionTime", (trial.timedOut) ? -1 : responseTime - trial.presentationTime},
            });

            // Updated after writing so the next trial compares against this one.
            previousTrialType = GetTrialType();
        }

        public override void EndTrialLogger()
        {
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "End"},
                {"Time", Epoch.Time}
            });
        }


        public void SetItemConfig(EFMatCountermandingItemConfigurator itemConfig)
        {
            this.itemConfigurator = itemConfig;
        }

        /// <summary>
        /// Target and non-target stims on the same side share a position; any other stim gives MAX.
        /// </summary>
        public EFMatCongruencyDatasetItem.Direction GetStimPos()
        {
            if (itemConfigurator.Trial().stim == EFMatCongruencyDatasetItem.Stim.TargetLeft)
            {
                return EFMatCongruencyDatasetItem.Direction.Left;
            }
            else if (itemConfigurator.Trial().stim == EFMatCongruencyDatasetItem.Stim.TargetRight)
            {
                return EFMatCongruencyDatasetItem.Direction.Right;
            }
            else if (itemConfigurator.Trial().stim == EFMatCongruencyDatasetItem.Stim.NonTargetLeft)
            {
                return EFMatCongruencyDatasetItem.Direction.Left;
            }
            else if (itemConfigurator.Trial().stim == EFMatCongruencyDatasetItem.Stim.NonTargetRight)
            {
                return EFMatCongruencyDatasetItem.Direction.Right;
            }
            return EFMatCongruencyDatasetItem.Direction.MAX;
        }

        /// <summary>
        /// Side is ignored: both target stims are Congruent, both non-target stims are Incongruent,
        /// and any other stim gives MAX.
        /// </summary>
        public EFMatCongruencyDatasetItem.TrialType GetTrialType()
        {
            if (itemConfigurator.Trial().stim == EFMatCongruencyDatasetItem.Stim.TargetLeft)
            {
                return EFMatCongruencyDatasetItem.TrialType.Congruent;
            }
            else if (itemConfigurator.Trial().stim == EFMatCongruencyDatasetItem.Stim.TargetRight)
            {
                return EFMatCongruencyDatasetItem.TrialType.Congruent;
            }
            else if (itemConfigurator.Trial().stim == EFMatCongruencyDatasetItem.Stim.NonTargetLeft)
            {
                return EFMatCongruencyDatasetItem.TrialType.Incongruent;
            }
            else if (itemConfigurator.Trial().stim == EFMatCongruencyDatasetItem.Stim.NonTargetRight)
            {
                return EFMatCongruencyDatasetItem.TrialType.Incongruent;
            }
            return EFMatCongruencyDatasetItem.TrialType.MAX;
        }
    }
}
