/*
 * Builds practice trials as three consecutive blocks: congruent only, then incongruent only, then
 * mixed, each from roundsPerStim. Count is set to the total of all three blocks.
 */
using System.Collections.Generic;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerDatasetMixedPractice : EFMatFlankerDataset
    {
        public override EFMatFlankerDataset CreateTrials(int roundsPerStim)
        {
            var _trials = new List<EFMatCongruencyDatasetItem>();
            _trials.AddRange(ConstructSet(congruent: true, incongruent: false, roundsPerStim));
            _trials.AddRange(ConstructSet(congruent: false, incongruent: true, roundsPerStim));
            _trials.AddRange(ConstructSet(congruent: true, incongruent: true, roundsPerStim));

            Trials = _trials;
            Count = _trials.Count;
            return this;
        }
    }
}
