/*
 * Logs Corsi trials to two general logs, one record per trial and one per action. Their names
 * follow the task config's isComplex flag. SetConfigurator must come before BeginTrialLogger or
 * AddResults, because both read the task configurator. SetTrialIndex sets the trial number that
 * AddResults writes, since AddResults never advances it. Target and response sequences are stored
 * as label strings, with pad indexes 0–11 mapped to characters.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTrialLogger : EFMatTrialLogger
    {
        /// <summary>
        /// Per-trial records; opened together with ActionLog by BeginTrialLogger.
        /// </summary>
        private GeneralPartLog TrialLog;
        private GeneralPartLog ActionLog;
        
        private EFMatCorsiTaskConfig taskConfigurator;
        private EFMatCorsiItemConfigurator itemConfigurator;

        /// <summary>
        /// Trial number written to both logs; set from outside through SetTrialIndex.
        /// </summary>
        private int _trialIndex;
        
        
        /// <summary>
        /// Picks "Complex" or "Simple" log names from the config and writes a start event with the
        /// time to each log.
        /// </summary>
        public override void BeginTrialLogger()
        {
            var name = "EFMatSimpleCorsiTrial";

            if (taskConfigurator.isComplex)
            {
                name = "EFMatComplexCorsiTrial";
            }
            
            TrialLog = LogManager.CreateGeneralLog(name, serializedStageInfo, serializedScriptContext);
            TrialLog.LogJsonObject(new JsonObject
            {    
                {"Event", "Start"},               
                {"Time",Epoch.Time}              
            });  

            name = "EFMatSimpleCorsiAction";

            if (taskConfigurator.isComplex)
            {
                name = "EFMatComplexCorsiAction";
            }
            
            ActionLog = LogManager.CreateGeneralLog(name, serializedStageInfo, serializedScriptContext);
            ActionLog.LogJsonObject(new JsonObject
            {    
                {"Event", "Start"},               
                {"Time",Epoch.Time}              
            });  
        }



        /// <summary>
        /// Opens the logs if needed, then writes the trial record with the target and response
        /// sequences as labels, followed by one action record per actionLog entry.
        /// </summary>
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {


            // Read once, so every action record of this trial carries the same ResponseTime.
            var nowTime = Epoch.Time;

            var result = taskTrialResult as EFMatCorsiTaskTrialResult;

            if (TrialLog == null)
            {
                BeginTrialLogger();
            }

            var target = GetTargetSequenceList();

            // A separate clock read, used as the trial record's ResponseSubmitTime.
            var responseTime = Epoch.Time;

            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Trial"},
                {"Stage", "ForwardSequence"},

                {"Trial", _trialIndex},
                {"TargetSequence", IndexToLabelMap(target)},
                {"ResponseSequence", IndexToLabelMap(result.response)},
                {"PerfectAnswer", result.perfectAnswer},
                {"ClearCount", result.clearCount},
                {"PresentationTime", result.presentationTime},
                {"ResponseStartTime", result.responseStartTime},
                {"ResponseSubmitTrue", !result.timedOut},
                {"ResponseSubmitTime", responseTime},
                 
            });


            if (ActionLog == null)
            {
                BeginTrialLogger();
            }


            // Each tuple's first four items fill Action, ButtonPressed, TimeOut and DwellTime; an
            // empty action log writes no action records.
            for (int i = 0; i < (result.actionLog).Count; i++)
            {
                ActionLog.LogJsonObject(new JsonObject
                {
                    {"Task", "SimpleCorsi"},
                    {"Trial", _trialIndex},
                    {"Action", result.actionLog[i].Item1},
                    {"ButtonPressed", result.actionLog[i].Item2},
                    {"TimeOut", result.actionLog[i].Item3},
                    {"DwellTime", result.actionLog[i].Item4},
                    {"ResponseTime", nowTime},
                    
                });
            }
        }





        /// <summary>
        /// Wrap logger up after the last trial is logged.
        /// </summary>
        public override void EndTrialLogger()
        {
            // Requires both logs to be open, through BeginTrialLogger or an earlier AddResults.
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "End"},
                {"Time", Epoch.Time}
            });
            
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
        
        /// <summary>
        /// Call before each AddResults, or the same number is written again.
        /// </summary>
        public void SetTrialIndex(int trialIndex)
        {
            _trialIndex = trialIndex;
        }
        
        
        /// <summary>
        /// Gets target stimuli sequences from source file.
        /// </summary>
        /// <returns>List of ints to identify the stimuli, ordered.</returns>
        private List<int> GetTargetSequenceList()
        {
            // Copies the evaluator's target sequence into a new list for IndexToLabelMap.
            return new List<int>(taskConfigurator.dataset.Evaluator.GetTargetSequence());
        }
        
        
        /// <summary>
        /// Make list of indexes readable on sheet.
        /// </summary>
        /// <param name="list"> List of padded values 0-11</param>
        /// <returns>List of keys as characters</returns>
        private string IndexToLabelMap(List<int> list)
        {
            // An empty list gives an empty label string.
            if (list.Count == 0)
            {
                return string.Empty;
            }

            string export = string.Empty;
            
            // Indexes 0–8 map to '1'–'9' and 9–11 to 'A'–'C', so [0, 9, 11] becomes "1AC". An
            // index outside 0–11 makes the dictionary lookup throw KeyNotFoundException.
            var padMap = new Dictionary<int, char>() 
            {
                {0,  '1'},
                {1,  '2'},
                {2,  '3'},
                {3,  '4'},
                {4,  '5'},
                {5,  '6'},
                {6,  '7'},
                {7,  '8'},
                {8,  '9'},
                {9,  'A'},
                {10, 'B'},
                {11, 'C'}
            };
			
            for (var i = 0; i < list.Count; i++)
            {
                export += padMap[list[i]].ToString();
            }
            
            return export;
        }

    }
}
