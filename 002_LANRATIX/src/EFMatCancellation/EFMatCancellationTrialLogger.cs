/*
 * Writes two JSON logs for the cancellation task: one record per row with hit, miss and timing
 * figures, and one record per action taken in the row. Both logs get Start and End events.
 * AddResults starts the logs itself if BeginTrialLogger has not run. SetConfigurator must come
 * before any logging, since the stim type and the stimulus and target sequences are read from the
 * task config. SetTrialIndex sets the row number written on every record until it is set again.
 */
using RALNOFEN.SP;
using LightJson;
using System;
using System.Collections.Generic;

namespace EFMatCancellation
{
    public class EFMatCancellationTrialLogger : EFMat.EFMatTrialLogger
    {
        private GeneralPartLog TrialLog;
        private GeneralPartLog ActionLog;
        private EFMatCancellationTaskConfig taskConfigurator;
        private EFMatCancellationItemConfigurator itemConfigurator;
        private int _trialIndex;

        /// <summary>
        /// Each call creates both logs anew, replacing any earlier ones.
        /// </summary>
        public override void BeginTrialLogger()
        {
            // trial logging
            TrialLog = LogManager.CreateGeneralLog("EFMatCancellationTrial", serializedStageInfo, serializedScriptContext);
            TrialLog.LogJsonObject(new JsonObject {
                { "Event", "Start" },
                { "Time", RALNOFEN.Utility.Epoch.Time }
            });

            // action logging
            ActionLog = LogManager.CreateGeneralLog("EFMatCancellationAction", serializedStageInfo, serializedScriptContext);
            ActionLog.LogJsonObject(new JsonObject {
                { "Event", "Start" },
                { "StimSet", taskConfigurator.stimType.ToString() },
                { "Time", RALNOFEN.Utility.Epoch.Time }
            });
        }

        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatCancellationTaskTrialResult;
            // Logging starts lazily on the first result if it was not started explicitly.
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }
            // Both sequences are read from the dataset's evaluator when the result is logged, so
            // they reflect its state at that moment.
            var targetSeqList = GetTargetSequenceList();
            var stimSeqList = GetStimSequenceList();

            // CorrectRejections assumes 8 slots: 2 hits, 1 miss and 1 false alarm give 8 - 4 = 4.
            // HitAccuracy divides hits by hits + misses + falseAlarms, so the same counts give
            // 0.5, and all zeros give a float 0/0, which is NaN. ProcessingTime is endTime minus
            // presentationTime.
            TrialLog.LogJsonObject(new JsonObject {
                { "Event", "Trial" },
                { "Stage", GetStage().ToString() },
                { "Row", _trialIndex },
                { "LastSelectedIndex", result.lastSelectedIndex },
                { "Hits", result.hits },
                { "Misses", result.misses },
                { "FalseAlarms", result.falseAlarms },
                { "CorrectRejections", 8 - (result.hits + result.misses + result.falseAlarms) },
                { "TimedOut", result.timeOut },
                { "StimSequence", ListToString(stimSeqList) },
                { "TargetSequence", ListToString(targetSeqList) },
                { "ResponseSequence", ListToString(result.responseSequence) },
                { "HitAccuracy", result.hits / ((float)result.hits + (float)result.misses + (float)result.falseAlarms) },
                { "TrialStartTime", result.presentationTime.ToString() },
                { "TrialEndTime", result.endTime.ToString() },
                { "ProcessingTime",  (result.endTime - result.presentationTime).ToString() }
            });

            // action logging
            if (ActionLog == null)
            {
                // Reached only if TrialLog exists but ActionLog does not; this call also recreates
                // TrialLog.
                BeginTrialLogger();
            }

            // One record per logged action, in log order, each stamped with the current row index.
            for (var i = 0; i < result.actionLog.Count; ++i)
            {
                ActionLog.LogJsonObject(new JsonObject {
                    { "Event", "Action" },
                    { "Task", "Cancellation" },
                    { "Row", _trialIndex },
                    { "Action", result.actionLog[i].action.ToString() },
                    { "CharacterPosition", result.actionLog[i].characterPosition },
                    { "SelectedStim", result.actionLog[i].selectedStim },
                    { "ItemsProcessedSinceLastAction", result.actionLog[i].itemsProcessedSinceLastAction },
                    { "TimeSinceLastSelectionOrRowStart", result.actionLog[i].timeSinceLastSelectionOrRowStart },
                    { "SelectionIsTarget", result.actionLog[i].selectionIsTarget },
                    { "ActionTime", result.actionLog[i].timeOfAction }
                });
            }
        }

        public override void EndTrialLogger()
        {
            // Both logs must already exist; calling this before any logging throws.
            TrialLog.LogJsonObject(new JsonObject {
                { "Event", "End" },
                { "Time", RALNOFEN.Utility.Epoch.Time }
            });

            // action logging
            ActionLog.LogJsonObject(new JsonObject {
                { "Event", "End" },
                { "Time", RALNOFEN.Utility.Epoch.Time }
            });
        }

        public void SetConfigurator(EFMatCancellationItemConfigurator itemConfig, EFMatCancellationTaskConfig taskConfig)
        {
            taskConfigurator = taskConfig;
            itemConfigurator = itemConfig;
        }
        public void SetTrialIndex(int trialIndex)
        {
            _trialIndex = trialIndex;
        }


        // helper functions for stimulus sequence vars
        private string ListToString(List<int> list)
        {
            // Joins the values with ", " and trims the final separator, so [1, 4, 7] gives "1, 4,
            // 7"; an empty list gives an empty string.
            if (list.Count == 0)
            {
                return "";
            }
            var str = "";
            foreach (var item in list)
            {
                str += string.Format("{0}, ", item);
            }
            return str.Substring(0, str.Length - 2);
        }
        private List<int> GetTargetSequenceList()
        {
            // Copied into a new list before being formatted by ListToString.
            return new List<int>(taskConfigurator.dataset.Evaluator.GetTargetSequence());
        }
        private List<int> GetStimSequenceList()
        {
            return new List<int>(taskConfigurator.dataset.Evaluator.GetStimSequence());
        }
        private EFMatCancellationTaskConfig.StimType GetStage()
        {
            // The stage written on each trial record is the config's stim type.
            return taskConfigurator.stimType;
        }
    }

    public class EFMatCancellationTrialLoggerRecord
    {
    }
}
