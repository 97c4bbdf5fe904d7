using System;

namespace LANRATIX.ACE.Core
{
    /// <summary>
    /// Seeded pseudo-random numbers: the same seed gives the same sequence, so a generation can be repeated.
    /// </summary>
    public class RandomGenerator : INumberGenerator
    {
        private readonly int _seed;
        private readonly Random _random;

        public RandomGenerator() : this(Environment.TickCount)
        {
        }

        public RandomGenerator(int seed)
        {
            _seed = seed;
            _random = new Random(seed);
        }

        // From minValue (inclusive) to maxValue (exclusive), like UnityEngine.Random.Range for ints.
        public int Range(int minValue, int maxValue)
        {
            if (maxValue <= minValue)
            {
                return minValue;
            }

            return _random.Next(minValue, maxValue);
        }

        // From minValue to maxValue.
        public float Range(float minValue, float maxValue)
        {
            return minValue + (float)_random.NextDouble() * (maxValue - minValue);
        }

        // From 0 (inclusive) to 1 (exclusive).
        public float Next()
        {
            return (float)_random.NextDouble();
        }

        public int GetSeed()
        {
            return _seed;
        }
    }
}
