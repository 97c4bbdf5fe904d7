using System.Collections.Generic;
using UnityEngine;

namespace EFMatMagnitude
{
    /// <summary>
    /// Pairs a–l are three-digit and m–x two-digit. The right value is always the larger.
    /// </summary>
    public class EFMatMagnitudeNumberSetAssessmentWholeNumbers : IEFMatMagnitudeNumberSet
    {
        /// <summary>
        /// Some pairs share a leading digit, e.g. l: 329 vs 391 and x: 71 vs 79, so only the later
        /// digits decide.
        /// </summary>
        public List<(string leftValue, string rightValue)> StimulusSet { get; } = new List<(string leftValue, string rightValue)>
        {
            // right side always correct answer
            ("226", "913"),  // a
            ("402", "835"),  // b
            ("240", "346"),  // c
            ("613", "690"),  // d
            ("103", "874"),  // e
            ("352", "962"),  // f
            ("475", "760"),  // g
            ("586", "721"),  // h
            ("201", "821"),  // i
            ("284", "824"),  // j
            ("542", "863"),  // k
            ("329", "391"),  // l
            ("19", "91"),  // m
            ("23", "46"),  // n
            ("59", "87"),  // o
            ("12", "15"),  // p
            ("21", "84"),  // q
            ("32", "73"),  // r
            ("41", "62"),  // s
            ("42", "48"),  // t
            ("11", "79"),  // u
            ("41", "85"),  // v
            ("57", "93"),  // w
            ("71", "79"),  // x
        };
    }
}
