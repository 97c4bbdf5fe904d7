/*
 * Tallies the per-trial results of the countermanding task into an output object and, on request,
 * turns the tallies into accuracy and mean reaction-time figures. Before each trial's result is
 * added, SetTrialData must supply that trial's dataset item, because DoAddResults reads its stim
 * to decide congruent versus incongruent; switch versus non-switch comes from the result itself.
 * AddResults creates the output object lazily on the first result, DoAddResults updates its counts
 * and keeps reaction-time sums in private fields, and Output derives the ratios from both. Counts
 * and sums grow with every call, and nothing in this class resets them.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatCountermanding
{
    public class EFMatCountermandingAccumulator : EFMatAccumulator
    {
        /// <summary>
        /// Dataset item of the trial currently being scored, assigned by SetTrialData; only its
        /// stim is read.
        /// </summary>
        EFMatCongruencyDatasetItem _trialData;

        /// <summary>
        /// Sums of responseTime minus presentationTime over correct, non-timed-out trials, overall
        /// and per category; they stay out of the output object and are divided by the hit counts
        /// only in Output.
        /// </summary>
        double _totalHitReactionTime = 0;
        double _congruentHitTotalReactionTime = 0;
        double _incongruentHitTotalReactionTime = 0;
        double _switchHitTotalReactionTime = 0;
        double _nonSwitchHitTotalReactionTime = 0;
        /// <summary>
        /// Typed view of the base AccumulatorOutput; it is null until AddResults assigns the object
        /// from CreateOutputObject, which it does before calling DoAddResults.
        /// </summary>
        EFMatCountermandingAccumulatorOutput _output => AccumulatorOutput as EFMatCountermandingAccumulatorOutput;

        /// <summary>
        /// Creating the output on first use makes every counter start at zero before the first
        /// tally; the tallying itself is left to DoAddResults.
        /// </summary>
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (AccumulatorOutput == null)
                AccumulatorOutput = CreateOutputObject();

            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Expects an EFMatCountermandingTaskTrialResult; the as-cast yields null for any other
            // result type.
            EFMatCountermandingTaskTrialResult result = taskTrialResult as EFMatCountermandingTaskTrialResult;

            // update totals as appropriate for the result and protected output values
            _output.totalTrials++;
            // Each trial falls into exactly one outcome: a timed-out trial counts as no response
            // whatever isCorrect holds, otherwise isCorrect picks correct or incorrect; only
            // correct trials add reaction time.
            _output.totalCorrect = (!result.timedOut && result.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect);
            _output.totalIncorrect = (!result.timedOut && !result.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect);
            _totalHitReactionTime += (!result.timedOut && result.isCorrect ? result.responseTime - result.presentationTime : 0);
            _output.totalNoResponse = (result.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse);

            // Congruent means stim TargetLeft or TargetRight, with the same three-way split, so
            // congruent hits plus misses plus no-responses equals the number of congruent trials
            // scored.
            _output.totalCongruentHits = ((_trialData.stim == EFMatCongruencyDatasetItem.Stim.TargetLeft || _trialData.stim == EFMatCongruencyDatasetItem.Stim.TargetRight) && !result.timedOut && result.isCorrect ? _output.totalCongruentHits + 1 : _output.totalCongruentHits);
            _output.totalCongruentMisses = ((_trialData.stim == EFMatCongruencyDatasetItem.Stim.TargetLeft || _trialData.stim == EFMatCongruencyDatasetItem.Stim.TargetRight) && !result.timedOut && !result.isCorrect ? _output.totalCongruentMisses + 1 : _output.totalCongruentMisses);
            _output.totalCongruentNoResponses = ((_trialData.stim == EFMatCongruencyDatasetItem.Stim.TargetLeft || _trialData.stim == EFMatCongruencyDatasetItem.Stim.TargetRight) && result.timedOut ? _output.totalCongruentNoResponses + 1 : _output.totalCongruentNoResponses);
            _congruentHitTotalReactionTime = (_trialData.stim == EFMatCongruencyDatasetItem.Stim.TargetLeft || _trialData.stim == EFMatCongruencyDatasetItem.Stim.TargetRight) && !result.timedOut && result.isCorrect ? _congruentHitTotalReactionTime + (result.responseTime - result.presentationTime) : _congruentHitTotalReactionTime + 0;

            // Incongruent means stim NonTargetLeft or NonTargetRight; a stim outside both pairs
            // lands in neither group but still counts in the overall totals above.
            _output.totalIncongruentHits = ((_trialData.stim == EFMatCongruencyDatasetItem.Stim.NonTargetLeft || _trialData.stim == EFMatCongruencyDatasetItem.Stim.NonTargetRight) && !result.timedOut && result.isCorrect ? _output.totalIncongruentHits + 1 : _output.totalIncongruentHits);
            _output.totalIncongruentMisses = ((_trialData.stim == EFMatCongruencyDatasetItem.Stim.NonTargetLeft || _trialData.stim == EFMatCongruencyDatasetItem.Stim.NonTargetRight) && !result.timedOut && !result.isCorrect ? _output.totalIncongruentMisses + 1 : _output.totalIncongruentMisses);
            _output.totalIncongruentNoResponses = ((_trialData.stim == EFMatCongruencyDatasetItem.Stim.NonTargetLeft || _trialData.stim == EFMatCongruencyDatasetItem.Stim.NonTargetRight) && result.timedOut ? _output.totalIncongruentNoResponses + 1 : _output.totalIncongruentNoResponses);
            _incongruentHitTotalReactionTime = (_trialData.stim == EFMatCongruencyDatasetItem.Stim.NonTargetLeft || _trialData.stim == EFMatCongruencyDatasetItem.Stim.NonTargetRight) && !result.timedOut && result.isCorrect ? _incongruentHitTotalReactionTime + (result.responseTime - result.presentationTime) : _incongruentHitTotalReactionTime + 0;

            // The switch grouping comes from result.isSwitchTrial, so each trial lands in exactly
            // one of the switch or non-switch sets, independent of its stim.
            _output.totalSwitchHits = (result.isSwitchTrial && !result.timedOut && result.isCorrect ? _output.totalSwitchHits + 1 : _output.totalSwitchHits);
            _output.totalSwitchMisses = (result.isSwitchTrial && !result.timedOut && !result.isCorrect ? _output.totalSwitchMisses + 1 : _output.totalSwitchMisses);
            _output.totalSwitchNoResponses = (result.isSwitchTrial && result.timedOut ? _output.totalSwitchNoResponses + 1 : _output.totalSwitchNoResponses);
            _switchHitTotalReactionTime = result.isSwitchTrial && !result.timedOut && result.isCorrect ? _switchHitTotalReactionTime + (result.responseTime - result.presentationTime) : _switchHitTotalReactionTime + 0;
            _output.totalNonSwitchHits = (!result.isSwitchTrial && !result.timedOut && result.isCorrect ? _output.totalNonSwitchHits + 1 : _output.totalNonSwitchHits);
            _output.totalNonSwitchMisses = (!result.isSwitchTrial && !result.timedOut && !result.isCorrect ? _output.totalNonSwitchMisses + 1 : _output.totalNonSwitchMisses);
            _output.totalNonSwitchNoResponses = (!result.isSwitchTrial && result.timedOut ? _output.totalNonSwitchNoResponses + 1 : _output.totalNonSwitchNoResponses);
            _nonSwitchHitTotalReactionTime = (!result.isSwitchTrial && !result.timedOut && result.isCorrect ? _nonSwitchHitTotalReactionTime + (result.responseTime - result.presentationTime) : _nonSwitchHitTotalReactionTime + 0);

        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatCountermandingAccumulatorOutput();
        }

        /// <summary>
        /// Recomputes every derived figure from the current counts and sums on each call, so a
        /// mid-session call gives a snapshot, and two calls with no new results in between give the
        /// same values.
        /// </summary>
        public override ITaskAccumulatorOutput Output()
        {
            // calculate these now -- no sense doing this for every DoAddResults call
            _output.totalCongruentHitAccuracy = (_output.totalCongruentHits == 0 ? 0.0f : (float)_output.totalCongruentHits / (_output.totalCongruentHits + _output.totalCongruentMisses + _output.totalCongruentNoResponses));
            // Mean reaction time of hits only: hits taking 0.4, 0.5 and 0.6 sum to 1.5 and give
            // 1.5 / 3 = 0.5. The guard tests the sum rather than the count; with no hits the sum
            // is also 0, so the division is skipped.
            _output.totalCongruentHitAverageReactionTime = (_congruentHitTotalReactionTime == 0 ? 0 : _congruentHitTotalReactionTime / _output.totalCongruentHits);

            _output.totalIncongruentHitAccuracy = (_output.totalIncongruentHits == 0 ? 0.0f : (float)_output.totalIncongruentHits / (_output.totalIncongruentHits + _output.totalIncongruentMisses + _output.totalIncongruentNoResponses));
            _output.totalIncongruentHitAverageReactionTime = (_incongruentHitTotalReactionTime == 0 ? 0 : _incongruentHitTotalReactionTime / _output.totalIncongruentHits);

            _output.totalSwitchHitAccuracy = (_output.totalSwitchHits == 0 ? 0.0f : (float)_output.totalSwitchHits / (_output.totalSwitchHits + _output.totalSwitchMisses + _output.totalSwitchNoResponses));
            _output.totalSwitchHitAverageReactionTime = (_switchHitTotalReactionTime == 0 ? 0 : _switchHitTotalReactionTime / _output.totalSwitchHits);

            _output.totalNonSwitchHitAccuracy = (_output.totalNonSwitchHits == 0 ? 0.0f : (float)_output.totalNonSwitchHits / (_output.totalNonSwitchHits + _output.totalNonSwitchMisses + _output.totalNonSwitchNoResponses));
            _output.totalNonSwitchHitAverageReactionTime = (_nonSwitchHitTotalReactionTime == 0 ? 0 : _nonSwitchHitTotalReactionTime / _output.totalNonSwitchHits);

            // The overall figures use the same formulas, with totalCorrect as hits, totalIncorrect
            // as misses and totalNoResponse as no-responses.
            _output.totalHitAccuracy = (_output.totalCorrect == 0 ? 0.0f : (float)_output.totalCorrect / (_output.totalCorrect + _output.totalIncorrect + _output.totalNoResponse));
            _output.totalHitAverageReactionTime = (_totalHitReactionTime == 0 ? 0 : _totalHitReactionTime / _output.totalCorrect);

            return _output;
        }

        /// <summary>
        /// Must be called with the item of the upcoming trial before its result is added; the value
        /// persists until replaced, so a skipped call scores the trial against the previous trial's
        /// stim.
        /// </summary>
        public void SetTrialData(EFMatCongruencyDatasetItem trialData)
        {
            _trialData = trialData;
        }
    }

    /// <summary>
    /// Data holder for the results: DoAddResults updates the int counts per trial, while the float
    /// accuracies and double averages stay 0 until Output fills them in.
    /// </summary>
    public class EFMatCountermandingAccumulatorOutput : EFMatAccumulatorOutput
    {
        // MAT output values which must be updated for each add results call
        public int totalTrials = 0;
        public int totalCorrect = 0;
        public int totalIncorrect = 0;
        public int totalNoResponse = 0;
        public float totalHitAccuracy = 0.0f;
        public double totalHitAverageReactionTime = 0;
        public int totalCongruentHits = 0;
        public int totalCongruentMisses = 0;
        public int totalCongruentNoResponses = 0;
        public float totalCongruentHitAccuracy = 0.0f;
        public double totalCongruentHitAverageReactionTime = 0;
        public int totalIncongruentHits = 0;
        public int totalIncongruentMisses = 0;
        public int totalIncongruentNoResponses = 0;
        public float totalIncongruentHitAccuracy = 0.0f;
        public double totalIncongruentHitAverageReactionTime = 0;
        public int totalSwitchHits = 0;
        public int totalSwitchMisses = 0;
        public int totalSwitchNoResponses = 0;
        public float totalSwitchHitAccuracy = 0.0f;
        public double totalSwitchHitAverageReactionTime = 0;
        public int totalNonSwitchHits = 0;
        public int totalNonSwitchMisses = 0;
        public int totalNonSwitchNoResponses = 0;
        public float totalNonSwitchHitAccuracy = 0.0f;
        public double totalNonSwitchHitAverageReactionTime = 0;
    }
}
