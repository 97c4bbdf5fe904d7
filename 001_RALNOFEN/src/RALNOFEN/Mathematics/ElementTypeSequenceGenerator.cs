using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Mathematics
{
    // Builds a random ordering of element types, each type appearing as often as its count says.
    // Each element is drawn at random in proportion to what is left of its type; subclasses reject a draw
    // in TestElement (e.g. too many of one type in a row). When no remaining type passes, the attempt is
    // abandoned and a new one begins: InitializeAttempt is called with the next attempt number and returns
    // false to give up, in which case GenerateFullList returns null.
    public class ElementTypeSequenceGenerator
    {
        private const int MaxAttempts = 1000;

        private static readonly Random random = new Random();

        private readonly int[] elementCount;
        private int[] remainingCount;

        // The elements placed so far in the current attempt.
        protected List<int> CurrentSequence { get; private set; } = new List<int>();

        public ElementTypeSequenceGenerator(int[] elementCount)
        {
            this.elementCount = elementCount.Select(count => System.Math.Max(0, count)).ToArray();
        }

        // Returns the full sequence, or null if no attempt satisfied TestElement.
        public List<int> GenerateFullList()
        {
            int totalCount = elementCount.Sum();

            for (int attempt = 0; InitializeAttempt(attempt); attempt++)
            {
                if (TryBuildSequence(totalCount))
                {
                    return new List<int>(CurrentSequence);
                }
            }

            return null;
        }

        // Prepares a new attempt. Returns false when no more attempts should be made.
        protected virtual bool InitializeAttempt(int attemptNumber)
        {
            CurrentSequence = new List<int>();
            remainingCount = (int[])elementCount.Clone();
            return attemptNumber < MaxAttempts;
        }

        // Whether elementType may be appended to CurrentSequence.
        protected virtual bool TestElement(int elementType)
        {
            return true;
        }

        private bool TryBuildSequence(int totalCount)
        {
            List<int> candidates = new List<int>(remainingCount.Length);

            while (CurrentSequence.Count < totalCount)
            {
                candidates.Clear();
                for (int elementType = 0; elementType < remainingCount.Length; elementType++)
                {
                    if (remainingCount[elementType] > 0)
                    {
                        candidates.Add(elementType);
                    }
                }

                int chosen = -1;
                while (candidates.Count > 0)
                {
                    int candidate = DrawWeighted(candidates);
                    if (TestElement(candidate))
                    {
                        chosen = candidate;
                        break;
                    }

                    candidates.Remove(candidate);
                }

                if (chosen < 0)
                {
                    return false;
                }

                remainingCount[chosen]--;
                CurrentSequence.Add(chosen);
            }

            return true;
        }

        private int DrawWeighted(List<int> candidates)
        {
            int total = candidates.Sum(elementType => remainingCount[elementType]);
            int pick;
            lock (random)
            {
                pick = random.Next(total);
            }

            foreach (int elementType in candidates)
            {
                pick -= remainingCount[elementType];
                if (pick < 0)
                {
                    return elementType;
                }
            }

            return candidates[candidates.Count - 1];
        }
    }
}
