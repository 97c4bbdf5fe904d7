using System.Collections.Generic;
using UnityEngine;

namespace EFMatMagnitude
{
    /// <summary>
    /// Assessment fractions for set 2. Entries 2a–2x place the larger fraction on the right. For
    /// example, 2t compares 5/13 ≈ 0.38 with 8/16 = 0.5.
    /// </summary>
    public class EFMatMagnitudeNumberSetAssessmentFractions2 : IEFMatMagnitudeNumberSet
    {
        /// <summary>
        /// The last six entries mix in values above 1, such as 7/4 = 1.75 and 7/2 = 3.5.
        /// </summary>
        public List<(string leftValue, string rightValue)> StimulusSet { get; } = new List<(string leftValue, string rightValue)>
        {
            // right side always correct answer
            ("2/13", "10/13"),  // 2a
            ("2/10", "9/10"), // 2b
            ("2/8", "6/8"),    // 2c
            ("2/6", "3/6"),    // 2d
            ("8/18", "16/18"), // 2e
            ("4/20", "16/20"),  // 2f
            ("2/5", "3/5"),    // 2g
            ("6/14", "10/14"),    // 2h
            ("3/7", "6/7"),    // 2i
            ("14/19", "16/19"),    // 2j
            ("6/10", "8/10"),    // 2k
            ("10/13", "12/13"),    // 2l
            ("2/7", "2/4"),    // 2m
            ("4/8", "6/7"),    // 2n
            ("4/10", "4/6"),    // 2o
            ("1/9", "1/7"),    // 2p
            ("3/9", "2/3"),    // 2q
            ("2/6", "2/4"),    // 2r
            ("4/10", "10/12"),  // 2s
            ("5/13", "8/16"),    // 2t
            ("9/12", "11/12"),  // 2u
            ("1/6", "7/8"),    // 2v
            ("1/7", "12/14"),    // 2w
            ("1/8", "5/9"),    // 2x

            ("7/4", "7/2"),    // 2-4
            ("6/3", "3/6"),    // 2-4
            ("8/3", "6/7"),    // 2-4
            ("9/6", "4/13"),    // 2-4
            ("6/13", "13/6"),    // 2-4
            ("11/8", "5/8"),    // 2-4
        };
    }
}
