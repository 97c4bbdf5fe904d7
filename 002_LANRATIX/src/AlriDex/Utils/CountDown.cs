/*
 * A countdown measured against an ITimeProvider's fixed-step millisecond clock. Start records the
 * provider's FixedTimeMs. TimeLeftMs and Finished then compare the elapsed provider time with the
 * duration, and Reset returns the countdown to the unstarted state. Because this is a struct, each
 * copy keeps its own start state.
 */
using System;
using AlriDex.Adapters;
using AlriDex.Behaviours;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;
using Random = System.Random;

namespace AlriDex.Utils
{
    [Serializable]
    public struct CountDown
    {
        [NotNull] private readonly ITimeProvider _timeProvider;
        private int _beginTime;
        private bool _started;
        private readonly int _durationMs;
        private DateTime _responseWindowStart;

        public float DurationMs => _durationMs;
        /// <summary>
        /// DurationMs is a float, so dividing by 1000 keeps the fraction: 1500 ms gives 1.5 s.
        /// </summary>
        public float Duration => DurationMs / 1000;
        
        public DateTime ResponseWindowStart => _responseWindowStart;

        /// <summary>
        /// Seconds are truncated to milliseconds, so 2.5f becomes 2500.
        /// </summary>
        public CountDown(float duration, ITimeProvider timeProvider) : this((int) (duration * 1000), timeProvider)
        {
        }

        public CountDown(int durationMs, ITimeProvider timeProvider)
        {
            _timeProvider = timeProvider;
            _beginTime = 0;
            _started = false;
            _durationMs = durationMs;
            _responseWindowStart = new DateTime();
        }

        public void Start()
        {
            _beginTime = _timeProvider.FixedTimeMs;
            _started = true;
        }

        public float TimeLeft()
        {
            return TimeLeftMs() / 1000.0f;
        }

        public int TimeLeftMs()
        {
            if(Started()){
                var timeLeft = _durationMs - (_timeProvider.FixedTimeMs - _beginTime);
                // Elapsed time is subtracted and the result is clamped at zero, so a 3000 ms
                // countdown with 3500 ms elapsed reports 0. Before Start, the full duration is
                // reported.
                return Mathf.Max(0, timeLeft);
            }
            return _durationMs;
        }

        public bool Finished(bool isPractice = false)
        {
            if (Started())
            {
                // In practice mode, a negative duration never finishes.
                if (isPractice && _durationMs < 0) return false;
                // Every call on a started countdown stamps the current UTC wall time, whether or
                // not the countdown has finished.
                _responseWindowStart = DateTime.UtcNow;
                return _durationMs <= _timeProvider.FixedTimeMs - _beginTime;
            }
            return false;
        }

        public bool Started()
        {
            return _started;
        }

        public void Reset()
        {
            _beginTime = 0;
            _started = false;
        }
    }
}
