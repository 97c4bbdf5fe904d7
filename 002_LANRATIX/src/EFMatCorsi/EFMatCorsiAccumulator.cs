/*
 * Accumulates Corsi trial results into an EFMatCorsiAccumulatorOutput, which is created on first
 * use. Each added trial updates the running totals and tracks the longest target length that had
 * at least one correct answer. SetTaskConfig must be called before any results are added, because
 * the current target length is read from the config's dataset evaluator. Distractor counts are
 * pushed in through SetDistractorVariables and copied into the output on every trial.
 */
using EFMat;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiAccumulator : EFMatAccumulator
    {
        private EFMatCorsiDatasetItem _trialData;
        private EFMatCorsiTaskConfig _taskConfig;
        private int distractorHits;
        private int distractorMisses;
        private int distractorNoResponses;

        private EFMatCorsiAccumulatorOutput _output => AccumulatorOutput as EFMatCorsiAccumulatorOutput;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (AccumulatorOutput == null) AccumulatorOutput = CreateOutputObject();
            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            EFMatCorsiTaskTrialResult trialResult = taskTrialResult as EFMatCorsiTaskTrialResult;

            // The length comes from the dataset's latest Evaluator, which is the one for the most
            // recently drawn trial.
            int sequenceLength = _taskConfig.dataset.Evaluator.GetTargetSequence().Length;
            // A new, longer length restarts the correct count. Example: lengths 2, 2 and 3
            // answered correct, wrong and wrong leave longestForwardSequenceLength at 2, because
            // length 3 never gets a correct answer.
            if (sequenceLength > _output.longestSequenceLengthSeen) {
                _output.correctCountAtLongestSeen = 0;
                _output.longestSequenceLengthSeen = sequenceLength;
            }

            if (sequenceLength == _output.longestSequenceLengthSeen) {
                // A timed-out trial adds nothing here, even if it is marked correct.
                _output.correctCountAtLongestSeen += (!trialResult.timedOut ? (trialResult.isCorrect ? 1 : 0) : 0);
                if (_output.correctCountAtLongestSeen > 0) {
                    _output.longestForwardSequenceLength = _output.longestSequenceLengthSeen;
                }
            }


            _output.totalTrials++;
            _output.imperfectTrials += (trialResult.perfectAnswer ? 0 : 1);
            _output.CorrectResponsesCorrectSpot += trialResult.numberPerfect;
            _output.CorrectResponsesWrongSpot += trialResult.numberImperfect;
            _output.totalHits += (!trialResult.timedOut ? (trialResult.isCorrect ? 1 : 0) : 0);
            _output.totalMisses += (!trialResult.timedOut ? (!trialResult.isCorrect ? 1 : 0) : 0);
            _output.totalNoResponse += (trialResult.timedOut ? 1 : 0);

            // Distractor counts are overwritten rather than summed, taking the latest values
            // passed to SetDistractorVariables.
            _output.distractorHits = distractorHits;
            _output.distractorMisses = distractorMisses;
            _output.distractorNoResponse = distractorNoResponses;
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatCorsiAccumulatorOutput();
        }

        public override ITaskAccumulatorOutput Output()
        { 
            return _output; 
        }

        public void SetTrialData(EFMatCorsiDatasetItem trialData)
        {
            _trialData = trialData;
        }

        public void SetTaskConfig(EFMatCorsiTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }

        public void SetDistractorVariables(int hits, int misses, int noResponses)
        {
            distractorHits = hits;
            distractorMisses = misses;
            distractorNoResponses = noResponses;
        }
    }
}
