/*
 * Exposes the stimulus set as pairs of left and right values held as strings.
 */
using System.Collections.Generic;

namespace EFMatMagnitude
{
    public interface IEFMatMagnitudeNumberSet
    {
        List<(string leftValue, string rightValue)> StimulusSet { get; }
    }
}
