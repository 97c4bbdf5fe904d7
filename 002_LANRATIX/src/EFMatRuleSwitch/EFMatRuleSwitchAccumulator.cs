 /*
  * Tallies rule-switch trial results into an EFMatRuleSwitchAccumulatorOutput, then turns the
  * tallies into accuracies and mean reaction times. AddResults creates the output object lazily
  * and passes each trial to DoAddResults. DoAddResults sorts each trial as a hit (correct, not
  * timed out), a miss (incorrect, not timed out) or a no response (timed out). It counts the trial
  * overall, under the color or shape problem type of the item last passed to SetTrialData, and
  * under switch or non-switch from the result. Hit reaction times are summed in private fields and
  * divided out only in Output(), so SetTrialData comes before each trial and Output() after the
  * last one.
  */
 using TaskPattern;
using EFMatCongruency;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchAccumulator : EFMatAccumulator
    {
        /// <summary>
        /// Item for the current trial, set by SetTrialData; only its problemType is read, to choose
        /// between the color and shape counters.
        /// </summary>
        private EFMatCongruencyDatasetItem _trialData;
        /// <summary>
        /// Typed view of the base AccumulatorOutput; it stays null until AddResults creates the
        /// object.
        /// </summary>
        private EFMatRuleSwitchAccumulatorOutput _output => AccumulatorOutput as EFMatRuleSwitchAccumulatorOutput;

/// <summary>
/// Running sums of responseTime minus presentationTime over hits only; Output() divides each sum by
/// its matching hit count.
/// </summary>
private double _totalHitReactionTime = 0;
        private double _colorHitTotalReactionTime = 0;
        private double _shapeHitTotalReactionTime = 0;
        private double _switchHitTotalReactionTime = 0;
        private double _nonSwitchHitTotalReactionTime = 0;
        
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Creates the output on first use so every later trial adds to the same counters.
            if (AccumulatorOutput == null) AccumulatorOutput = this.CreateOutputObject();
            this.DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            EFMatRuleSwitchTaskTrialResult result = taskTrialResult as EFMatRuleSwitchTaskTrialResult;
            
            _output.totalTrials++;


            // A timed-out trial never counts as correct or incorrect, even if isCorrect is set; it
            // only raises totalNoResponse below, so totalCorrect + totalIncorrect +
            // totalNoResponse equals totalTrials.
            _output.totalCorrect = result.timedOut ? _output.totalCorrect : result.isCorrect ? (_output.totalCorrect + 1):_output.totalCorrect;
            _output.totalIncorrect = result.timedOut ? _output.totalIncorrect : !result.isCorrect ? (_output.totalIncorrect + 1) : _output.totalIncorrect;
            // Adds this trial's reaction time only for a hit: presentationTime 10.0 and
            // responseTime 10.6 add 0.6.
            _totalHitReactionTime += result.timedOut  || !result.isCorrect ? 0 : result.responseTime - result.presentationTime;
            _output.totalNoResponse = result.timedOut ? (_output.totalNoResponse + 1) : _output.totalNoResponse;
            
            // Color counters move only when the current item's problemType is Color, using the
            // same hit, miss and no-response split as the totals; the shape block below mirrors
            // this for Shape.
            _output.totalColorHits = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Color ? result.timedOut ? _output.totalColorHits : result.isCorrect ? (_output.totalColorHits + 1) : _output.totalColorHits : _output.totalColorHits;
            _output.totalColorMisses = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Color ? result.timedOut ? _output.totalColorMisses : !result.isCorrect ? (_output.totalColorMisses + 1) : _output.totalColorMisses : _output.totalColorMisses;
            _output.totalColorNoResponses = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Color ? result.timedOut ? (_output.totalColorNoResponses + 1) : _output.totalColorNoResponses : _output.totalColorNoResponses;
            // The += inside the expression adds the hit's reaction time; every other branch
            // assigns the sum back unchanged.
            _colorHitTotalReactionTime = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Color ? result.timedOut || !result.isCorrect ? _colorHitTotalReactionTime + 0 : _colorHitTotalReactionTime += result.responseTime - result.presentationTime :  _colorHitTotalReactionTime + 0;
            
            _output.totalShapeHits = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Shape ? result.timedOut ? _output.totalShapeHits : result.isCorrect ? (_output.totalShapeHits + 1) : _output.totalShapeHits : _output.totalShapeHits;
            _output.totalShapeMisses = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Shape ? result.timedOut ? _output.totalShapeMisses : !result.isCorrect ? (_output.totalShapeMisses + 1) : _output.totalShapeMisses : _output.totalShapeMisses;
            _output.totalShapeNoResponses = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Shape ? result.timedOut ? (_output.totalShapeNoResponses + 1) : _output.totalShapeNoResponses : _output.totalShapeNoResponses;
            _shapeHitTotalReactionTime = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Shape ? result.timedOut || !result.isCorrect ? _shapeHitTotalReactionTime + 0 : _shapeHitTotalReactionTime += result.responseTime - result.presentationTime : _shapeHitTotalReactionTime + 0;
            
            // The switch and non-switch blocks split every trial by result.isSwitchTrial, so their
            // hit counts add up to totalCorrect.
            _output.totalSwitchHits = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchHits : result.isCorrect ? (_output.totalSwitchHits + 1) : _output.totalSwitchHits : _output.totalSwitchHits;
            _output.totalSwitchMisses = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchMisses : !result.isCorrect ? (_output.totalSwitchMisses + 1) : _output.totalSwitchMisses : _output.totalSwitchMisses;
            _output.totalSwitchNoResponses = result.isSwitchTrial ? result.timedOut ? (_output.totalSwitchNoResponses + 1) : _output.totalSwitchNoResponses : _output.totalSwitchNoResponses;
            _switchHitTotalReactionTime = result.isSwitchTrial ? result.timedOut || !result.isCorrect ? _switchHitTotalReactionTime + 0 : _switchHitTotalReactionTime += result.responseTime - result.presentationTime : _switchHitTotalReactionTime + 0;

            _output.totalNonSwitchHits = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchHits : result.isCorrect ? (_output.totalNonSwitchHits + 1) : _output.totalNonSwitchHits : _output.totalNonSwitchHits;
            _output.totalNonSwitchMisses = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchMisses : !result.isCorrect ? (_output.totalNonSwitchMisses + 1) : _output.totalNonSwitchMisses : _output.totalNonSwitchMisses;
            _output.totalNonSwitchNoResponses = !result.isSwitchTrial ? result.timedOut ? (_output.totalNonSwitchNoResponses + 1) : _output.totalNonSwitchNoResponses : _output.totalNonSwitchNoResponses;
            _nonSwitchHitTotalReactionTime = !result.isSwitchTrial ? result.timedOut || !result.isCorrect ? _nonSwitchHitTotalReactionTime + 0 : _nonSwitchHitTotalReactionTime += result.responseTime - result.presentationTime : _nonSwitchHitTotalReactionTime + 0;
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatRuleSwitchAccumulatorOutput();
        }

        // "Post-Processing to get things ready"
        public override ITaskAccumulatorOutput Output()
        {
            // Accuracy is hits over all trials of the type, no-responses included: 3 hits, 1 miss
            // and 1 no response give 3 / 5 = 0.6. Zero hits short-circuit to 0, which also avoids
            // dividing by zero when no trial of the type ran.
            _output.totalColorHitAccuracy = _output.totalColorHits == 0 ? 0 : (float)_output.totalColorHits / (float)(_output.totalColorHits + _output.totalColorMisses + _output.totalColorNoResponses);
            // Mean over hits only: hit times of 0.5 and 0.7 sum to 1.2, and dividing by 2 hits
            // gives 0.6; a zero sum yields 0.
            _output.totalColorHitAverageReactionTime = _colorHitTotalReactionTime == 0 ? 0 : _colorHitTotalReactionTime / _output.totalColorHits;

            _output.totalShapeHitAccuracy = _output.totalShapeHits == 0 ? 0 : (float)_output.totalShapeHits / (float)(_output.totalShapeHits + _output.totalShapeMisses + _output.totalShapeNoResponses);
            _output.totalShapeHitAverageReactionTime = _shapeHitTotalReactionTime == 0 ? 0 : _shapeHitTotalReactionTime / _output.totalShapeHits;
            
            _output.totalSwitchHitAccuracy = _output.totalSwitchHits == 0 ? 0 : (float)_output.totalSwitchHits / (float)(_output.totalSwitchHits + _output.totalSwitchMisses + _output.totalSwitchNoResponses);
            _output.totalSwitchHitAverageReactionTime = _switchHitTotalReactionTime == 0 ? 0 : _switchHitTotalReactionTime / _output.totalSwitchHits;

            _output.totalNonSwitchHitAccuracy = _output.totalNonSwitchHits == 0 ? 0 : (float)_output.totalNonSwitchHits / (float)(_output.totalNonSwitchHits + _output.totalNonSwitchMisses + _output.totalNonSwitchNoResponses);
            _output.totalNonSwitchHitAverageReactionTime = _nonSwitchHitTotalReactionTime == 0 ? 0 : _nonSwitchHitTotalReactionTime / _output.totalNonSwitchHits;
            
            // Overall figures use the same formulas over all trials.
            _output.totalHitAccuracy = _output.totalCorrect == 0 ? 0 : (float)_output.totalCorrect / (float)(_output.totalCorrect + _output.totalIncorrect + _output.totalNoResponse);
            _output.totalHitAverageReactionTime = _totalHitReactionTime == 0 ? 0 : _totalHitReactionTime / _output.totalCorrect;

            return _output;
        }
        
        /// <summary>
        /// Call this with the trial's item before its result reaches DoAddResults, because the
        /// color and shape counters read it.
        /// </summary>
        public void SetTrialData(EFMatCongruencyDatasetItem trialData)
        {
            _trialData = trialData;
        }
    }
}
