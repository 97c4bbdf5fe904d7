/*
 * Response view configuration with nothing beyond the comparison settings.
 */
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeResponseViewConfig : EFMatComparisonResponseViewConfig
    {
    }
}
