/*
 * Timing config with nothing beyond the comparison timings.
 */
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeTimingConfig : EFMatComparisonTimingConfig
    {

    }
}
