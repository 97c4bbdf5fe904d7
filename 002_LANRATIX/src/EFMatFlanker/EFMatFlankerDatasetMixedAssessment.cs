/*
 * Fills Trials with a single set that mixes congruent and incongruent items for roundsPerStim,
 * then records its size in Count.
 */
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerDatasetMixedAssessment : EFMatFlankerDataset
    {
        public override EFMatFlankerDataset CreateTrials(int roundsPerStim)
        {
            Trials = ConstructSet(congruent: true, incongruent: true, roundsPerStim);
            Count = Trials.Count;
            return this;
        }
    }
}
