/*
 * Scores one row's selections against the positions of its targets, as supplied by the dataset
 * row. Evaluate asks for an exact ordered match, while the hit, miss and false-alarm counts use
 * set operations.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationTrialEvaluator : ITrialEvaluator
    {
        private readonly int[] _targetSequence;
        private readonly int[] _stimSequence;

        public EFMatCancellationTrialEvaluator(int[] stimSequence, int[] targetSequence)
        {
            if (targetSequence == null) throw new ArgumentNullException("targetSequence");
            _targetSequence = targetSequence;
            _stimSequence = stimSequence;
        }

        public bool Evaluate(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null) throw new ArgumentNullException("inputSequence");
            // Order and duplicates matter: [0, 2] against [2, 0] is false.
            return _targetSequence.SequenceEqual(inputSequence);
        }

        public int[] GetTargetSequence()
        {
            return _targetSequence;
        }

        public int[] GetStimSequence()
        {
            return _stimSequence;
        }

        public int GetHits(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null || inputSequence.Count() == 0) return 0;
            // Intersect and Except yield distinct elements, so repeats count once; e.g. targets
            // [0, 2, 5] with input [2, 3, 2] give 1 hit, 2 misses (0, 5) and 1 false alarm (3).
            return inputSequence.Intersect(_targetSequence).ToList().Count;
        }

        public int GetMisses(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null || inputSequence.Count() == 0) return _targetSequence.Count();
            return _targetSequence.Except(inputSequence).ToList().Count();
        }

        public int GetFalseAlarms(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null || inputSequence.Count() == 0) return 0;
            return inputSequence.Except(_targetSequence).ToList().Count();
        }
    }
}
