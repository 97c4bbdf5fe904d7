/*
 * Holds a trial's target sequence and judges an input correct only when it has the same length and
 * equals the target element by element, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.DataStructures.Generic;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTrialEvaluator : ITrialEvaluator
    {
        private readonly int[] _targetSequence;

        public EFMatCorsiTrialEvaluator(int[] targetSequence)
        {
            if (targetSequence == null) throw new ArgumentNullException(nameof(targetSequence));

            _targetSequence = targetSequence;
        }

        public bool Evaluate(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null) throw new ArgumentNullException("inputSequence");

            // Order matters, so input [1,2] against target [2,1] is false.
            return _targetSequence.SequenceEqual(inputSequence);
        }

        public int[] GetTargetSequence()
        {
            return _targetSequence;
        }
    }
}
