/*
 * Writes the distractor trial log as JSON events: a Start event when the log opens, one Trial
 * event per AddResults, and an End event on EndTrialLogger. The log opens lazily on the first
 * AddResults. Each Trial event combines the task's result with the index, stimulus number and
 * configurators that the task sets just before. Two derived flags come from the item
 * configurator's stimulus images index and from response A's targetLeft.
 */
using UnityEngine;
using LightJson;
using TaskPattern;
using EFMat;
using RALNOFEN.Utility;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTrialLogger : EFMatTrialLogger
    {
        /// <summary>
        /// Created on first use by AddResults; EndTrialLogger writes to it directly, so ending the
        /// log needs BeginTrialLogger or an earlier AddResults to have run.
        /// </summary>
        GeneralPartLog TrialLog;
        GeneralPartLog ActionLog;
        EFMatCorsiDistractorTaskConfig taskConfigurator;
        EFMatCorsiDistractorItemConfigurator itemConfigurator;
        int _trialIndex;
        int _stimNum;

        public override void BeginTrialLogger()
        {
            string logType = "EFMatComplexCorsiDistractionTrial";

            TrialLog = LogManager.CreateGeneralLog(
                logType: logType, 
                serializedStageInfo: serializedStageInfo, 
                serializedScriptContext: serializedScriptContext);

            TrialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Start" },
                { "Time", Epoch.Time }
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {

            // taskResult is used without a check, so the result must be an
            // EFMatCorsiDistractorTaskTrialResult.
            var taskResult  = taskTrialResult as EFMatCorsiDistractorTaskTrialResult;

            if(TrialLog == null) {
                BeginTrialLogger();
            }


            Debug.Log(_trialIndex);
            
            // DwellTime runs from the recorded first click to the moment of logging; for example,
            // a click at 100.5 logged at 101.2 gives 0.7.
            TrialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Trial" },
                { "Trial", _trialIndex },
                { "StimNumber", _stimNum},
                { "IsAlien", CheckIfAlien()},
                { "AlienPlanetOnLeftSide", CheckIfAlienLeftSide()},
                { "StartTime", taskResult.presentationTime },
                { "FirstClickTime", taskResult.firstClickTime},
                { "ResponseTime", taskResult.responseTime},
                { "DwellTime", Epoch.Time - taskResult.firstClickTime},
                { "TimeOut", taskResult.timedOut},
                { "CorrectlyAnswered", taskResult.isCorrect},
                { "AccuracyAfterAnswer", taskResult.accuracyAfterAnswer}
            });
        }

        public override void EndTrialLogger()
        {
            TrialLog.LogJsonObject(new JsonObject
            {
                { "Event", "End" },
                { "Time", Epoch.Time }
            });

             ActionLog?.LogJsonObject(new JsonObject
            {
                { "Event", "End" },
                { "Time", Epoch.Time }
            });
        }

        /// <summary>
        /// Must be called before AddResults, since both flag checks dereference itemConfigurator.
        /// </summary>
        public void SetConfigurator(EFMatCorsiDistractorItemConfigurator itemConfig, EFMatCorsiDistractorTaskConfig taskConfig){
            taskConfigurator = taskConfig;
            itemConfigurator = itemConfig;
        }

        public void SetTrialIndex(int trialIndex){
            _trialIndex = trialIndex;
        }

        public void SetStimNumber(int stimNumber){
            _stimNum = stimNumber;
        }
        
        //Check if Alien is true
        private bool CheckIfAlien()
        {
            // An imagesIndex of 1 counts as alien; any other value does not.
            if( itemConfigurator.StimConfig.imagesIndex == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false only for imagesIndex 1 with targetLeft false, or imagesIndex 0 with
        /// targetLeft true. Every other combination returns true, including other index values; for
        /// example, index 1 with targetLeft true gives true.
        /// </summary>
        private bool CheckIfAlienLeftSide()
        {


            //If is alien but the target is not on the left side
            if(itemConfigurator.StimConfig.imagesIndex == 1)
            {
                if(!itemConfigurator.ResponseAConfig.targetLeft)
                {
                    return false;
                }
            }
            //If is not alien but the target is on the left side
            else if(itemConfigurator.StimConfig.imagesIndex == 0)
            {
                if(itemConfigurator.ResponseAConfig.targetLeft)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
