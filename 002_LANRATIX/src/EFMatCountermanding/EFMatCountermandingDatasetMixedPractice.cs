/*
 * Dataset keyed "mixedpractice": CreateTrials builds Trials with the inherited GenerateSequence
 * from the four left/right target and non-target counts, syncs Count with it, and returns itself.
 */
using UnityEngine;

namespace EFMatCountermanding {
  public class EFMatCountermandingDatasetMixedPractice : EFMatCountermandingDataset
  {
    public override EFMatCountermandingDataset CreateTrials(
      int targetLeftCount, int targetRightCount, int nonTargetLeftCount, int nonTargetRightCount
    ) {
      DatasetId = "mixedpractice";
      Trials = GenerateSequence(targetLeftCount, targetRightCount, nonTargetLeftCount, nonTargetRightCount);
      Count = Trials.Count;
      return this;
    }
  }
}
