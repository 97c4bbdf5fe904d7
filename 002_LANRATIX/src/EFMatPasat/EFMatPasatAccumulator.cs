/*
 * Tallies per-trial results of the summing task into an EFMatPasatAccumulatorOutput, which is
 * created on the first result. Each result counts as correct, incorrect or no response. The trial
 * at index 0 is skipped, using trialIndex from the item configurator passed in through
 * SetTrialData, so that call must come before any results arrive.
 */
using UnityEngine;
using EFMat;

namespace EFMatPasat {
    public class EFMatPasatAccumulator : EFMat.EFMatAccumulator {
        private EFMatPasatAccumulatorOutput _output {
            get { return AccumulatorOutput as EFMatPasatAccumulatorOutput; }
        }

        private EFMatPasatItemConfigurator _trialData;


        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {
            if (AccumulatorOutput == null) {
                AccumulatorOutput = CreateOutputObject();
            }

            DoAddResults(taskTrialResult, trialOutput);
        }


        protected override void DoAddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {
            // Trial 0 adds to no total, not even totalTrials.
            if (_trialData.trialIndex == 0) return;

            EFMatPasatTaskTrialResult result = taskTrialResult as EFMatPasatTaskTrialResult;

            _output.totalTrials += 1;

            // A timed-out trial counts only as no response, whatever isCorrect holds; e.g.
            // isCorrect true with timedOut true adds 1 to totalNoResponse alone.
            _output.totalCorrect += (result.isCorrect && !result.timedOut) ? 1 : 0;
            _output.totalIncorrect += (!result.isCorrect && !result.timedOut) ? 1 : 0;
            _output.totalNoResponse += result.timedOut ? 1 : 0;
        }


        protected override EFMatAccumulatorOutput CreateOutputObject() {
            return new EFMatPasatAccumulatorOutput();
        }


        public override TaskPattern.ITaskAccumulatorOutput Output() {
            return _output;
        }


        public void SetTrialData(EFMatPasatItemConfigurator trialData) {
            _trialData = trialData;
        }
    }
}
