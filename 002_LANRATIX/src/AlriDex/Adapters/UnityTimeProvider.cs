/*
 * Two ITimeProvider implementations that report fixed-step time in seconds and in whole
 * milliseconds. ManualTimeProvider keeps its own millisecond counter, which callers move forward
 * one step at a time. UnityTimeProvider reads Unity's Time.fixedTime and Time.fixedDeltaTime.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace AlriDex.Adapters
{
    public class ManualTimeProvider : ITimeProvider
    {
        public int CurrentTimeMs;

        public float CurrentTime
        {
            get => CurrentTimeMs / 1000f;
            set => CurrentTimeMs = (int) (value * 1000);
        }

        /// <summary>
        /// Moves the manual clock forward by one fixed step. FixedTimeMs and FixedTime read this
        /// same counter, so both change together.
        /// </summary>
        public void AdvanceFixedStep()
        {
            CurrentTimeMs += FixedDeltaTimeMs;
        }
        
        public int FixedTimeMs => CurrentTimeMs;
        public int FixedDeltaTimeMs { get; set; }

        public float FixedDeltaTime
        {
            get => FixedDeltaTimeMs / 1000f;
            // The cast truncates to whole milliseconds, so a 0.0166 s step is stored as 16, and
            // ten AdvanceFixedStep calls add 160 ms.
            set => FixedDeltaTimeMs = (int) (value * 1000);
        }

        public float FixedTime => CurrentTime;
    }
    public class UnityTimeProvider : ITimeProvider
    {
        public float FixedDeltaTime => Time.fixedDeltaTime;
        public float FixedTime => Time.fixedTime;

        public int FixedDeltaTimeMs => (int) (Time.fixedDeltaTime * 1000);
        public int FixedTimeMs => (int) (Time.fixedTime * 1000);
    }
}
