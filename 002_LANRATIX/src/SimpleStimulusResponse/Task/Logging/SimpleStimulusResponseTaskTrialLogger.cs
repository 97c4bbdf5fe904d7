/*
 * Writes per-trial records to a general part log. A Start record is written when the first result
 * arrives, one Trial record is written for each result, and an End record is written when
 * EndTrialLogger is called. The setters need to run before the first AddResults, because creating
 * the log reads logName, stage info and script context. Each record also pulls values from the
 * event loggers, the item configurator and the logging config. Event-derived values are looked up
 * by key in the matching event logger's event log. Resource-derived values come from the current
 * stimulus's resources.
 */
using System.Linq;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Logging.Instructions;
using SimpleStimulusResponse.Task.Task;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Logging
{
    public class SimpleStimulusResponseTaskTrialLogger : GeneralTaskTrialLogger
    {
        public string logName;
        private SimpleStimulusResponseTaskLoggingConfig config;
        
        // event loggers
        private SimpleStimulusResponseEventLogger beginEventLogger;
        private SimpleStimulusResponseEventLogger trialEventLogger;
        private SimpleStimulusResponseEventLogger endEventLogger;
        
        // gen loggers
        private GeneralPartLog TrialLog;
        /// <summary>
        /// Stage info and script context are passed to LogManager when the log is created on the
        /// first trial.
        /// </summary>
        private JsonObject serializedStageInfo;
        private JsonObject serializedScriptContext;
        
        // configurators
        private SimpleStimulusResponseTaskConfig taskConfigurator;
        /// <summary>
        /// Supplies the current trial's presentation types and ID, the response list indexed by the
        /// selected index, and the stimulus resources.
        /// </summary>
        private SimpleStimulusResponseTaskItemConfigurator itemConfigurator;

        /**
         * Begin logger 
         */
        private void BeginTrialLogger()
        {
            // The log is created here and nowhere else, so a TrialLog that is still null marks the
            // first trial.
            TrialLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext);

            var beginJson = new JsonObject
            {
                {"Event", "Start"},
                {"Time", Epoch.Time}
            };
            
            beginEventLogger.ReceiveInstructions(config.beginInstructions);
            LogKeysInEventLog(beginJson, config.beginKeys, beginEventLogger);
            
            TrialLog.LogJsonObject(beginJson);
        }
        
        /**
         * Core logger logic
         */

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var trialResult = taskTrialResult as SimpleStimulusResponseTaskTrialResult;
            // The begin step runs only on the first result, which puts the Start record ahead of
            // the first Trial record.
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }
            
            // SelectedID indexes Responses with trialResult.selectedIndex, so that index has to
            // lie within the response list. Presentation types are joined with ", ", for example
            // two types a and b give "a, b".
            var trialJson = new JsonObject
            {
                {"Event", "Trial"},
                {"IsCorrect", trialResult.isCorrect},
                {"TimedOut", trialResult.timedOut},
                
                {"PresentationType(s)", string.Join(", ", itemConfigurator.CurrTrial.presentationTypes)},
                {"PresentationID", itemConfigurator.CurrTrial.presentationID},
                {"SelectedID", itemConfigurator.Responses[trialResult.selectedIndex].responseData.responseID}
            };

            // Trial keys are read from the trial event logger without handing it any instructions
            // here, unlike the begin and end records.
            LogKeysInEventLog(trialJson, config.trialKeys, trialEventLogger);
            // Resource values are added after the event values in the same record.
            LogValuesFromResources(trialJson, config.resourceKeys);
            
            TrialLog.LogJsonObject(trialJson);
        }
        
        /**
         * End logger logic
         */
        
        internal void EndTrialLogger()
        {
            // Needs TrialLog, which exists only after the first AddResults, so this should be
            // called after at least one trial has been logged.
            var endJson = new JsonObject
            {
                {"Event", "End"},
                {"Time", Epoch.Time}
            };

            endEventLogger.ReceiveInstructions(config.endInstructions);
            LogKeysInEventLog(endJson, config.endKeys, endEventLogger);

            TrialLog.LogJsonObject(endJson);
        }

        private void LogValuesFromResources(JsonObject trialLogObj, JsonArray keys)
        {
            // For each key, every resource of the current stimulus is checked, and each resource
            // that lacks the key logs its own error. For example, with two resources and a key
            // held only by the first, one value is added and one error is logged.
            foreach (string key in keys)
            {
                foreach (ISimpleStimulusResponseResource resource in itemConfigurator.Stim.resources)
                {
                    if (resource.ResourceInfo.ContainsKey(key))
                    {
                        trialLogObj.Add(key, resource.ResourceInfo.Get(key));
                    }
                    else
                    {
                        Debug.LogError($"Reource does not contain logging information for key: '{key}'.");
                    }
                }
            }
        }

        /**
         * Logging utilities
         */
        
        private void LogKeysInEventLog(JsonObject log, JsonArray keys, SimpleStimulusResponseEventLogger eventLogger)
        {
            foreach (string key in keys)
            {
                // key is guaranteed a string because any additions to the eventKeys array in config file would be strings
                LogValueSafe(log, key, key, eventLogger);
            }
        }
        
        /// <summary>
        /// The key is used both to find the event and as the field name in the record. A value
        /// event adds its value, a multi-string event adds its values joined with ", ", and a time
        /// event adds its time. Any other event type, or a missing event, only logs an error and
        /// leaves the field out.
        /// </summary>
        private void LogValueSafe(JsonObject log, string key, string logName, SimpleStimulusResponseEventLogger eventLogger)
        {
            var evt = eventLogger.GetEvent(key, eventLogger.EventLog);
            if (evt != null)
            {
                if (evt is SimpleStimulusResponseValueEvent svEvt)
                {
                    log.Add(logName, svEvt.Value);
                }
                else if (evt is SimpleStimulusResponseMultiStringEvent msEvt)
                {
                    log.Add(logName, string.Join(", ", msEvt.Values));
                }
                else if (evt is SimpleStimulusResponseTimeEvent tEvt)
                {
                    log.Add(logName, tEvt.Time);
                }
                else
                {
                    Debug.LogError($"Unrecognized event type: \"{evt.GetType()}\" in event log");
                }
            }
            else
            {
                Debug.LogError($"Event not found for key \'{key}\' in event log");
            }
        }

        /**
         * Setter functions 
         */
        
        public void SetEventLoggers(
            SimpleStimulusResponseEventLogger beginEventLogger,
            SimpleStimulusResponseEventLogger trialEventLogger,
            SimpleStimulusResponseEventLogger endEventLogger
        )
        {
            this.beginEventLogger = beginEventLogger;
            this.trialEventLogger = trialEventLogger;
            this.endEventLogger = endEventLogger;
        }

        public void SetLoggingConfig(SimpleStimulusResponseTaskLoggingConfig config)
        {
            this.config = config;
        }

        public void SetSerializedStageInfoAndScriptContext(JsonObject serializedStageInfo, JsonObject serializedScriptContext)
        {
            this.serializedStageInfo = serializedStageInfo;
            this.serializedScriptContext = serializedScriptContext; 
        }

        public void SetItemAndTaskConfigurator(SimpleStimulusResponseTaskItemConfigurator itemConfig, SimpleStimulusResponseTaskConfig taskConfig)
        {
            this.itemConfigurator = itemConfig;
            this.taskConfigurator = taskConfig; 
        }
    }
}
