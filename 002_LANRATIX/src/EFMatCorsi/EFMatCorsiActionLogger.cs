/*
 * Writes a per-action JSON log for Corsi trials. BeginTrialLogger opens a general log and records
 * a start event with the stage parameters. AddResults writes one record for each entry in a trial
 * result's action log, and EndTrialLogger records an end event. AddResults opens the log itself if
 * BeginTrialLogger has not run, so EndTrialLogger needs at least one of them first.
 * SetConfigurator must come before AddResults, which reads the task configurator's dataset.
 */
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiActionLogger : EFMatTrialLogger
    {
        private GeneralPartLog ActionLog;
        private EFMatCorsiTaskConfig taskConfigurator;
        private EFMatCorsiItemConfigurator itemConfigurator;
        
        /// <summary>
        /// Numbers trials in the action log. It starts at 0 and rises once per AddResults call, so
        /// the first trial logged is 0 and the second is 1.
        /// </summary>
        int tempTrialIndex = 0;

        public override void BeginTrialLogger()
        {
            var name = "EFMatSimpleCorsiAction";

            ActionLog = LogManager.CreateGeneralLog(name, serializedStageInfo, serializedScriptContext);
            ActionLog.LogJsonObject(new JsonObject
            {    
                {"Event", "Start"},               
                {"Time",Epoch.Time},
                {"parameters",serializedStageInfo}
            });  
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatCorsiTaskTrialResult;

            // Opens the log lazily when results arrive before BeginTrialLogger, so the first
            // record is always preceded by a start event.
            if (ActionLog == null)
            {
                BeginTrialLogger();
            }

            var targetSequence = taskConfigurator.dataset.Evaluator.GetTargetSequence();

            // Each tuple in actionLog becomes one record: its five items map in order to Action,
            // ButtonPressed, TimeOut, DwellTime and ResponseTime. An empty action log writes
            // nothing for the trial but still advances the index.
            for (int i = 0; i < (result.actionLog).Count; i++)
            {
                ActionLog.LogJsonObject(new JsonObject
                {
                    {"Task", "SimpleCorsi"},
                    {"Trial", tempTrialIndex},
                    {"Action", result.actionLog[i].Item1},
                    {"ButtonPressed", result.actionLog[i].Item2},
                    {"TimeOut", result.actionLog[i].Item3},
                    {"DwellTime", result.actionLog[i].Item4},
                    {"ResponseTime", result.actionLog[i].Item5}
                });
            }

            tempTrialIndex++;

        }


        /// <summary>
        /// Wrap logger up after the last trial is logged.
        /// </summary>
        public override void EndTrialLogger()
        {
            ActionLog.LogJsonObject(new JsonObject
            {
                {"Event", "End"},
                {"Time", Epoch.Time}
            });
        }

        public void SetConfigurator(EFMatCorsiItemConfigurator itemConfig, EFMatCorsiTaskConfig taskConfig)
        {
            taskConfigurator = taskConfig;
            itemConfigurator = itemConfig;
        }


    }
}
