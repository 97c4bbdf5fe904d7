/*
 * Dataset keyed "mixedassessment": CreateTrials fills Trials from the inherited GenerateSequence
 * using the four left/right target and non-target counts, sets Count to the resulting trial count,
 * and returns itself.
 */
using UnityEngine;

namespace EFMatCountermanding {
  public class EFMatCountermandingDatasetMixedAssessment : EFMatCountermandingDataset
  {
    public override EFMatCountermandingDataset CreateTrials(
      int targetLeftCount, int targetRightCount, int nonTargetLeftCount, int nonTargetRightCount
    ) {
      DatasetId = "mixedassessment";
      Trials = GenerateSequence(targetLeftCount, targetRightCount, nonTargetLeftCount, nonTargetRightCount);
      Count = Trials.Count;
      return this;
    }
  }
}
