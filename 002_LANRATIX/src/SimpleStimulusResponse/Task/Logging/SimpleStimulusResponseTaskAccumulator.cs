/*
 * Counts trial outcomes in one output object that is created when the first result arrives and is
 * returned by Output. Each trial adds one to totalTrials and one to exactly one of the
 * no-response, correct or incorrect counters. A timeout takes precedence over correctness.
 */
using LightJson;
using TaskPattern;
using SimpleStimulusResponse.Task.Logging.Instructions;
using SimpleStimulusResponse.Task.Task;

namespace SimpleStimulusResponse.Task.Logging
{
    public class SimpleStimulusResponseTaskAccumulator : GeneralTaskAccumulator
    {
        private SimpleStimulusResponseTaskAccumulatorOutput _output;
        private SimpleStimulusResponseTaskConfig _taskConfig;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (_output == null)
            {
                _output = CreateOutputObject();
            }

            DoAddResults(taskTrialResult, trialOutput);
        }

        protected void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Expects a SimpleStimulusResponseTaskTrialResult, because the counters below are read
            // from its fields.
            var taskOutput = taskTrialResult as SimpleStimulusResponseTaskTrialResult;

            _output.totalTrials++;
            // Timeout is checked first, so a timed-out trial is never counted as correct or
            // incorrect, even when isCorrect is set.
            if (taskOutput.timedOut)
            {
                _output.totalNoResponse++;
            }
            else if (taskOutput.isCorrect)
            {
                _output.totalCorrect++;
            }
            else
            {
                _output.totalIncorrect++;
            }
        }

        private SimpleStimulusResponseTaskAccumulatorOutput CreateOutputObject()
        {
            return new SimpleStimulusResponseTaskAccumulatorOutput();
        }

        /// <summary>
        /// Returns null until AddResults has run at least once.
        /// </summary>
        public override ITaskAccumulatorOutput Output()
        {
            return _output;
        }

        public void SetTaskConfig(SimpleStimulusResponseTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }
    }
}
