/*
 * Holds two fixed practice pairs of whole-number strings, exposed through StimulusSet as left and
 * right values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeNumberSetPracticeWholeNumbers : IEFMatMagnitudeNumberSet
    {
        public List<(string leftValue, string rightValue)> StimulusSet { get; } = new List<(string leftValue, string rightValue)>
        {
            // right value always correct answer
            ("25", "70"), 
            ("850", "175"),
        };
    }
}
