using System;

namespace RALNOFEN.Mathematics
{
    // Running count, mean and standard deviation of appended values (Welford's method).
    // Mean and StdDev are 0 until there are values to describe.
    public class StatsAccumulator
    {
        private double mean;
        private double sumSquaredDeviations;

        public int Count { get; private set; }

        public double Mean => mean;

        // Sample standard deviation (n - 1 in the denominator).
        public double StdDev => Count > 1 ? System.Math.Sqrt(sumSquaredDeviations / (Count - 1)) : 0.0;

        public void Append(double value)
        {
            Count++;
            double delta = value - mean;
            mean += delta / Count;
            sumSquaredDeviations += delta * (value - mean);
        }
    }
}
