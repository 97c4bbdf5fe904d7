using System.Collections.Generic;
using UnityEngine;

namespace EFMatMagnitude
{
    /// <summary>
    /// Assessment fraction pairs. In 1a–1l both values share a denominator. Later pairs differ in
    /// denominator, e.g. 1p: 1/8 &lt; 1/6 though 8 &gt; 6. Any added pair must keep the larger
    /// value on the right.
    /// </summary>
    public class EFMatMagnitudeNumberSetAssessmentFractions : IEFMatMagnitudeNumberSet
    {
        public List<(string leftValue, string rightValue)> StimulusSet { get; } = new List<(string leftValue, string rightValue)>
        {
            // right side always correct answer
            ("1/12", "9/12"),  // 1a
            ("2/11", "10/11"), // 1b
            ("1/4", "3/4"),    // 1c
            ("3/8", "4/8"),    // 1d
            ("5/12", "10/12"), // 1e
            ("2/10", "8/10"),  // 1f
            ("2/6", "3/6"),    // 1g
            ("3/7", "5/7"),    // 1h
            ("4/9", "6/9"),    // 1i
            ("10/15", "12/15"),    // 1j
            ("3/5", "4/5"),    // 1k
            ("11/14", "13/14"),    // 1l
            ("2/9", "2/3"),    // 1m
            ("3/6", "4/5"),    // 1n
            ("2/5", "2/3"),    // 1o
            ("1/8", "1/6"),    // 1p
            ("2/8", "4/6"),    // 1q
            ("3/8", "1/2"),    // 1r
            ("2/5", "5/6"),    // 1s
            ("4/10", "7/14"),  // 1t
            ("6/8", "10/11"),  // 1u
            ("1/5", "8/9"),    // 1v
            ("1/6", "10/12"),  // 1w
            ("1/7", "6/9"),    // 1x
        };
    }
}
