/*
 * Flanker timing defaults in seconds: 1.5 for feedbackTime, 0.5 for itiTime and 0.5 for
 * stimDisplayTime.
 */
using EFMatCongruency;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerTimingConfig : EFMatCongruencyTimingConfig
    {
        public float feedbackTime = 1.5f;
        public float itiTime = 0.5f;
        public float stimDisplayTime = 0.5f;
    }
}
