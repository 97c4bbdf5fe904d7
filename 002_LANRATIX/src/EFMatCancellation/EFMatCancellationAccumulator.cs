/*
 * Sums per-row scores of the cancellation task into one output object and derives summary measures
 * from the totals. AddResults creates the output on its first call if none exists yet, through the
 * overridden CreateOutputObject. DoAddResults then casts the trial result and adds its hits,
 * misses, false alarms and perfect-row flag to running counters. The _output property re-casts the
 * base AccumulatorOutput on every read, and Output() hands that same object back. The output's
 * read-only properties compute accuracy and performance from the counters each time they are read.
 */
using UnityEngine;
using RALNOFEN.Utility;

using TaskPattern;
using EFMat;

namespace EFMatCancellation
{
    public class EFMatCancellationAccumulator : EFMatAccumulator
    {
        private EFMatCancellationAccumulatorOutput _output
        {
            get { return this.AccumulatorOutput as EFMatCancellationAccumulatorOutput; }
        }

        private EFMatCancellationTaskConfig _taskConfig;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (AccumulatorOutput == null)
            {
                AccumulatorOutput = CreateOutputObject();
            }

            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            EFMatCancellationTaskTrialResult results = taskTrialResult as EFMatCancellationTaskTrialResult;
            _output.totalTrials++;
            _output.totalHits += results.hits;
            _output.totalMisses += results.misses;
            _output.totalFalseAlarms += results.falseAlarms;
            // Correct rejections are whatever is left of eight items per row after hits, misses
            // and false alarms; e.g. 4 hits, 1 miss and 1 false alarm give 8 - 6 = 2.
            _output.totalCorrectRejections += (8 - (results.hits + results.misses + results.falseAlarms));
            _output.totalItemsProcessed += 8;
            _output.totalPerfectRows += results.perfectAnswer ? 1 : 0;
            _output.totalRowsProcessed += 1;
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatCancellationAccumulatorOutput();
        }

        public override ITaskAccumulatorOutput Output()
        {
            return _output;
        }

        public void SetTaskConfig(EFMatCancellationTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }
    }

    public class EFMatCancellationAccumulatorOutput : EFMatAccumulatorOutput
    {
        public int totalTrials;
        public int totalHits;
        public int totalMisses;
        public int totalFalseAlarms;
        public int totalCorrectRejections;
        public int totalItemsProcessed;
        public int totalPerfectRows;
        public int totalRowsProcessed;
        public double timeStarted;
        public double timeFinished;

        public float totalHitAccuracy
        {
            get
            {
                // Divides hits by hits plus misses plus false alarms in float; e.g. 30, 6 and 4
                // give 30 / 40 = 0.75. When all three are zero the result is NaN.
                return (float)totalHits / ((float)totalHits + (float)totalMisses + totalFalseAlarms);
            }
        }

        public float concentrationPerformance
        {
            get
            {
                // Integer difference widened to float; e.g. 30 hits and 4 false alarms give 26.
                return totalHits - totalFalseAlarms;
            }
        }

        public float totalPerformance
        {
            get
            {
                // Items processed minus every error; e.g. 80 items, 6 misses and 4 false alarms
                // give 70.
                return totalItemsProcessed - (totalMisses + totalFalseAlarms);
            }
        }
    }
}
