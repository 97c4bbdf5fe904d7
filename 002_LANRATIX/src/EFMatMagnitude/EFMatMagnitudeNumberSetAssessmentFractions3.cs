using System.Collections.Generic;
using UnityEngine;

namespace EFMatMagnitude
{
    /// <summary>
    /// Assessment fractions for set 3. Entries 3a–3x place the larger fraction on the right, e.g.
    /// 3t: 4/11 ≈ 0.36 against 6/12 = 0.5.
    /// </summary>
    public class EFMatMagnitudeNumberSetAssessmentFractions3 : IEFMatMagnitudeNumberSet
    {
        /// <summary>
        /// Letter labels do not follow list order (3o comes after 3e). The last six entries include
        /// values above 1, such as 12/4 = 3.
        /// </summary>
        public List<(string leftValue, string rightValue)> StimulusSet { get; } = new List<(string leftValue, string rightValue)>
        {
            // right side always correct answer
            ("1/15", "12/15"),  // 3a
            ("3/13", "12/13"), // 3b
            ("1/5", "4/5"),    // 3c
            ("3/7", "4/7"),    // 3d
            ("6/14", "12/14"), // 3e
            ("3/16", "13/16"),    // 3o
            ("2/4", "3/4"),  // 3f
            ("2/6", "4/6"),    // 3g
            ("3/12", "8/12"),    // 3h
            ("13/17", "15/17"),    // 3i
            ("6/8", "7/8"),    // 3j
            ("11/15", "14/15"),    // 3k
            ("2/8", "2/3"),    // 3l
            ("3/7", "5/6"),    // 3m
            ("3/8", "3/5"),    // 3n
            ("1/7", "1/5"),    // 3p
            ("2/9", "2/3"),    // 3q
            ("2/7", "4/8"),    // 3r
            ("3/8", "8/10"),  // 3s
            ("4/11", "6/12"),    // 3t
            ("4/5", "14/15"),  // 3u
            ("1/4", "6/7"),    // 3v
            ("1/6", "9/11"),    // 3w
            ("1/6", "5/7"),    // 3x

            ("9/5", "9/4"),    // 3-6
            ("4/2", "2/4"),    // 3-6
            ("7/4", "8/9"),    // 3-6
            ("8/6", "5/14"),    // 3-6
            ("4/13", "12/4"),    // 3-6
            ("9/7", "6/7"),    // 3-6
        };
    }
}
