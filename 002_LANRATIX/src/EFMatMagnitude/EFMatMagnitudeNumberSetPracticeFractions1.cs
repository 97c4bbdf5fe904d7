/*
 * Holds two fixed practice pairs of fraction strings, exposed through StimulusSet as left and
 * right values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeNumberSetPracticeFractions1 : IEFMatMagnitudeNumberSet
    {
        public List<(string leftValue, string rightValue)> StimulusSet { get; } = new List<(string leftValue, string rightValue)>
        {
            // right side always correct answer
            ("1/8", "7/8"),
            ("2/3", "1/2"),
        };
    }
}
