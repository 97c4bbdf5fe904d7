/*
 * Writes one summary record per Corsi run to the battery log when Finalize receives the
 * accumulator output. The record holds timing, trial totals, longest forward and reverse sequence
 * lengths, hit, miss and no-response counts, and correct-spot and wrong-spot counts. SetTaskConfig
 * must be called before Finalize, because the complex or simple choice reads it. SetStimType
 * supplies the stimulus type, written as its enum name.
 */
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiSummaryLogger : EFMatSummaryLogger
    {
        /// <summary>
        /// Holds the enum's default value unless SetStimType is called before Finalize.
        /// </summary>
        private EFMatCorsiDatasetItem.StimType _stimType;
        private EFMatCorsiTaskConfig _taskConfig;

        /// <summary>
        /// The output is cast to the Corsi accumulator type, whose fields fill the record. Duration
        /// is the current Epoch.Time minus startTime, so a start at 100 and a finish at 160 logs
        /// 60.
        /// </summary>
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            var output = accumulatorOutput as EFMatCorsiAccumulatorOutput;

            // Complex runs add the three distractor counts and are tagged ComplexCorsi. Otherwise
            // both records share the same fields and are tagged SimpleCorsi.
            if (_taskConfig.isComplex)
            {
                LogManager.GetBatteryLog().LogJsonObject(logName, startTime, new JsonObject
                      {
                          {"Parameters", serializedScriptContext},
                          {"StartTime", startTime},
                          {"EndTime", Epoch.Time},
                          {"Duration", Epoch.Time - startTime},
                          {"TotalTrials", output.totalTrials},
                          {"StimulusType", _stimType.ToString()},
                          {"LongestForwardSequenceLength", output.longestForwardSequenceLength},
                          {"LongestReverseSequenceLength", output.longestBackwardSequenceLength},
                          {"TotalHits", output.totalHits},
                          {"TotalMisses", output.totalMisses},
                          {"TotalNoResponse", output.totalNoResponse},
                          {"ImperfectTrials", output.imperfectTrials},
                          {"CorrectResponsesCorrectSpot", output.CorrectResponsesCorrectSpot},
                          {"CorrectResponsesWrongSpot", output.CorrectResponsesWrongSpot},
                          {"DistractorHits", output.distractorHits},
                          {"DistractorMisses", output.distractorMisses},
                          {"DistractorNoResponse", output.distractorNoResponse},
                          {"CorsiTask", "ComplexCorsi"}
                      });   
            }
            else
            {
                LogManager.GetBatteryLog().LogJsonObject(logName, startTime, new JsonObject
                      {
                          {"Parameters", serializedScriptContext},
                          {"StartTime", startTime},
                          {"EndTime", Epoch.Time},
                          {"Duration", Epoch.Time - startTime},
                          {"TotalTrials", output.totalTrials},
                          {"StimulusType", _stimType.ToString()},
                          {"LongestForwardSequenceLength", output.longestForwardSequenceLength},
                          {"LongestReverseSequenceLength", output.longestBackwardSequenceLength},
                          {"TotalHits", output.totalHits},
                          {"TotalMisses", output.totalMisses},
                          {"TotalNoResponse", output.totalNoResponse},
                          {"ImperfectTrials", output.imperfectTrials},
                          {"CorrectResponsesCorrectSpot", output.CorrectResponsesCorrectSpot},
                          {"CorrectResponsesWrongSpot", output.CorrectResponsesWrongSpot},
                          {"CorsiTask", "SimpleCorsi"}
                      });   
            }
            
            
        }
        
        public void SetStimType(EFMatCorsiDatasetItem.StimType stimType)
        {
            _stimType = stimType;
        }

        public void SetTaskConfig(EFMatCorsiTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }
    }
}
