/*
 * Responder settings that carry the comparison timing; its responseTime sets the timeout.
 */
using UnityEngine;
using TaskPattern;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeResponderConfig : GeneralTaskResponderConfig
    {
        public EFMatComparisonTimingConfig timingConfig;
    }
}
