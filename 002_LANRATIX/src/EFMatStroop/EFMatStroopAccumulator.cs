/*
 * Tallies Stroop trial outcomes into an EFMatStroopAccumulatorOutput and turns them into accuracy
 * and average hit reaction time for each category. Each trial counts as a hit (answered
 * correctly), a miss (answered wrongly) or no response (timed out). It is tallied once overall,
 * once under the stored dataset item's problem type, and once as switch or non-switch.
 * Reaction-time sums stay in private fields until Output divides them into averages. SetTrialData
 * must supply the matching dataset item before each AddResults, because the problem-type split
 * reads that stored item rather than the trial result.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatStroop
{
    public class EFMatStroopAccumulator : EFMatAccumulator
    {
        /// <summary>
        /// Typed view of the inherited AccumulatorOutput; it stays null until the first AddResults
        /// creates it, so Output relies on at least one trial having been added.
        /// </summary>
        EFMatStroopAccumulatorOutput _output => AccumulatorOutput as EFMatStroopAccumulatorOutput;

        /// <summary>
        /// Dataset item for the trial about to be added, set through SetTrialData; only its
        /// problemType is read.
        /// </summary>
        private EFMatComparison.EFMatComparisonDatasetItem _trialData;

        /// <summary>
        /// Sum of response minus presentation time over correct, answered trials; Output divides it
        /// by totalCorrect to get the overall average.
        /// </summary>
        private double _totalHitReactionTime = 0f;
        
        /// <summary>
        /// Hit time sums per problem type; each grows only from hits whose stored item has that
        /// type.
        /// </summary>
        private double _congruentHitTotalReactionTime = 0f;
        private double _incongruentHitTotalReactionTime = 0f;
        private double _neutralHitTotalReactionTime = 0f;   

        /// <summary>
        /// Hit time sums split by the result's isSwitchTrial flag; every trial lands in exactly one
        /// of the two.
        /// </summary>
        private double _switchHitTotalReactionTime = 0f;
        private double _nonSwitchHitTotalReactionTime = 0f;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Creates the output object lazily on the first trial, so counts start from its zero
            // defaults and then keep accumulating across calls.
            if (AccumulatorOutput == null)
                AccumulatorOutput = CreateOutputObject();

            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // The result must be an EFMatStroopTaskTrialResult; any other type casts to null.
            EFMatStroopTaskTrialResult result = taskTrialResult as EFMatStroopTaskTrialResult;
            _output.totalTrials++;
            // A timed-out trial counts as neither correct nor incorrect, whatever isCorrect holds;
            // the inner += writes the incremented value back to the same field, so the net change
            // is exactly one.
            _output.totalCorrect = result.timedOut ? _output.totalCorrect : result.isCorrect ? _output.totalCorrect += 1 : _output.totalCorrect;
            _output.totalIncorrect = result.timedOut ? _output.totalIncorrect : !result.isCorrect ? _output.totalIncorrect += 1 : _output.totalIncorrect;
            // Only hits add time: with presentation 2.0 and response 2.6 the sum grows by 0.6,
            // while misses and timeouts add 0.
            _totalHitReactionTime += result.timedOut == true || result.isCorrect == false ? 0 : result.responseTime - result.presentationTime;
            _output.totalNoResponse = result.timedOut ? _output.totalNoResponse += 1 : _output.totalNoResponse;
            
            // In each problem-type block a counter changes only when the stored item has that
            // type, then follows the same hit, miss and no-response rules as the overall totals;
            // an item of any other type leaves all three blocks unchanged.
            _output.totalCongruentHits = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Congruent ? result.timedOut ? _output.totalCongruentHits : result.isCorrect ? _output.totalCongruentHits += 1 : _output.totalCongruentHits : _output.totalCongruentHits;
            _output.totalCongruentMisses = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Congruent ? result.timedOut ? _output.totalCongruentMisses : !result.isCorrect ? _output.totalCongruentMisses += 1 : _output.totalCongruentMisses : _output.totalCongruentMisses;
            _output.totalCongruentNoResponses = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Congruent ? result.timedOut ? _output.totalCongruentNoResponses += 1 : _output.totalCongruentNoResponses : _output.totalCongruentNoResponses;
            // Adds 0 in every case except a congruent hit, so the sum only ever grows by hit
            // reaction times.
            _congruentHitTotalReactionTime = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Congruent ? result.timedOut == true || result.isCorrect == false ? _congruentHitTotalReactionTime + 0 : _congruentHitTotalReactionTime + (result.responseTime - result.presentationTime) : _congruentHitTotalReactionTime + 0;
            
            _output.totalIncongruentHits = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Incongruent ? result.timedOut ? _output.totalIncongruentHits : result.isCorrect ? _output.totalIncongruentHits += 1 : _output.totalIncongruentHits : _output.totalIncongruentHits;
            _output.totalIncongruentMisses = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Incongruent ? result.timedOut ? _output.totalIncongruentMisses : !result.isCorrect ? _output.totalIncongruentMisses += 1 : _output.totalIncongruentMisses : _output.totalIncongruentMisses;
            _output.totalIncongruentNoResponses = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Incongruent ? result.timedOut ? _output.totalIncongruentNoResponses += 1 : _output.totalIncongruentNoResponses : _output.totalIncongruentNoResponses;
            _incongruentHitTotalReactionTime = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Incongruent ? result.timedOut == true || result.isCorrect == false ? _incongruentHitTotalReactionTime + 0 : _incongruentHitTotalReactionTime + (result.responseTime - result.presentationTime) : _incongruentHitTotalReactionTime + 0;

            _output.totalNeutralHits = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Neutral ? result.timedOut ? _output.totalNeutralHits : result.isCorrect ? _output.totalNeutralHits += 1 : _output.totalNeutralHits : _output.totalNeutralHits;
            _output.totalNeutralMisses = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Neutral ? result.timedOut ? _output.totalNeutralMisses : !result.isCorrect ? _output.totalNeutralMisses += 1 : _output.totalNeutralMisses : _output.totalNeutralMisses;
            _output.totalNeutralNoResponses = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Neutral ? result.timedOut ? _output.totalNeutralNoResponses += 1 : _output.totalNeutralNoResponses : _output.totalNeutralNoResponses;
            _neutralHitTotalReactionTime = _trialData.problemType == EFMatComparison.EFMatComparisonDatasetItem.ProblemType.Neutral ? result.timedOut == true || result.isCorrect == false ? _neutralHitTotalReactionTime + 0 : _neutralHitTotalReactionTime + (result.responseTime - result.presentationTime) : _neutralHitTotalReactionTime + 0;

            // Switch blocks use the result's own flag, not the stored item, so they are
            // independent of the problem-type split.
            _output.totalSwitchHits = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchHits : result.isCorrect ? _output.totalSwitchHits += 1 : _output.totalSwitchHits : _output.totalSwitchHits;
            _output.totalSwitchMisses = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchMisses : !result.isCorrect ? _output.totalSwitchMisses += 1 : _output.totalSwitchMisses : _output.totalSwitchMisses;
            _output.totalSwitchNoResponses = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchNoResponses += 1 : _output.totalSwitchNoResponses : _output.totalSwitchNoResponses;
            _switchHitTotalReactionTime = result.isSwitchTrial ? result.timedOut == true || result.isCorrect == false ? _switchHitTotalReactionTime + 0 : _switchHitTotalReactionTime + (result.responseTime - result.presentationTime) : _switchHitTotalReactionTime + 0;

            _output.totalNonSwitchHits = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchHits : result.isCorrect ? _output.totalNonSwitchHits += 1 : _output.totalNonSwitchHits : _output.totalNonSwitchHits;
            _output.totalNonSwitchMisses = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchMisses : !result.isCorrect ? _output.totalNonSwitchMisses += 1 : _output.totalNonSwitchMisses : _output.totalNonSwitchMisses;
            _output.totalNonSwitchNoResponses = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchNoResponses += 1 : _output.totalNonSwitchNoResponses : _output.totalNonSwitchNoResponses;
            _nonSwitchHitTotalReactionTime = !result.isSwitchTrial ? result.timedOut == true || result.isCorrect == false ? _nonSwitchHitTotalReactionTime + 0 : _nonSwitchHitTotalReactionTime + (result.responseTime - result.presentationTime) : _nonSwitchHitTotalReactionTime + 0; 
        }

        /// <summary>
        /// Supplies the Stroop-specific output type that AddResults installs on first use.
        /// </summary>
        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatStroopAccumulatorOutput();
        }

        /// <summary>
        /// Recomputes every derived field from the current totals on each call, so it can run after
        /// any number of trials; it returns the same object, which keeps accumulating.
        /// </summary>
        public override ITaskAccumulatorOutput Output()
        {
            // Accuracy divides hits by all trials of the category, no-responses included: 3 hits,
            // 1 miss and 1 timeout give 3/5 = 0.6. Zero hits report 0, which also covers a
            // category with no trials.
            _output.totalCongruentHitAccuracy = _output.totalCongruentHits == 0 ? 0f : ((float) _output.totalCongruentHits / (float) (_output.totalCongruentHits + _output.totalCongruentMisses + _output.totalCongruentNoResponses));
            // Average hit time is summed hit time over the hit count, e.g. 1.5 over 2 hits gives
            // 0.75; it reports 0 when the sum is 0.
            _output.totalCongruentHitAverageReactionTime = _congruentHitTotalReactionTime == 0 ? 0 : _congruentHitTotalReactionTime / (_output.totalCongruentHits);
            _output.totalIncongruentHitAccuracy = _output.totalIncongruentHits == 0 ? 0f : ((float) _output.totalIncongruentHits / (float) (_output.totalIncongruentHits + _output.totalIncongruentMisses + _output.totalIncongruentNoResponses));
            _output.totalIncongruentHitAverageReactionTime = _incongruentHitTotalReactionTime == 0 ? 0 : _incongruentHitTotalReactionTime / (_output.totalIncongruentHits);
            _output.totalNeutralHitAccuracy = _output.totalNeutralHits == 0 ? 0f : ((float) _output.totalNeutralHits / (float) (_output.totalNeutralHits + _output.totalNeutralMisses + _output.totalNeutralNoResponses));
            _output.totalNeutralHitAverageReactionTime = _neutralHitTotalReactionTime == 0 ? 0 : _neutralHitTotalReactionTime / (_output.totalNeutralHits);

            _output.totalSwitchHitAccuracy = _output.totalSwitchHits == 0 ? 0f : ((float) _output.totalSwitchHits / (float) (_output.totalSwitchHits + _output.totalSwitchMisses + _output.totalSwitchNoResponses));
            _output.totalSwitchHitAverageReactionTime = _switchHitTotalReactionTime == 0 ? 0 : _switchHitTotalReactionTime / (_output.totalSwitchHits);
            _output.totalNonSwitchHitAccuracy = _output.totalNonSwitchHits == 0 ? 0f : ((float) _output.totalNonSwitchHits / (float) (_output.totalNonSwitchHits + _output.totalNonSwitchMisses + _output.totalNonSwitchNoResponses));
            _output.totalNonSwitchHitAverageReactionTime = _nonSwitchHitTotalReactionTime == 0 ? 0 : _nonSwitchHitTotalReactionTime / (_output.totalNonSwitchHits);

            // Overall accuracy and average treat totalCorrect as the hits and follow the same zero
            // rules as the categories.
            _output.totalHitAccuracy = _output.totalCorrect == 0 ? 0f : ((float) _output.totalCorrect / (float) (_output.totalCorrect + _output.totalIncorrect + _output.totalNoResponse));
            _output.totalHitAverageReactionTime = _totalHitReactionTime == 0 ? 0 : _totalHitReactionTime / (_output.totalCorrect);
            return _output;
        }

        /// <summary>
        /// Call before AddResults for each trial; the item is kept until it is replaced.
        /// </summary>
        public void SetTrialData(EFMatComparison.EFMatComparisonDatasetItem trialData)
        {
            _trialData = trialData;
        }
    }
}
