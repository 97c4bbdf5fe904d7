/*
 * Task view config with nothing beyond the comparison settings.
 */
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeTaskViewConfig : EFMatComparisonTaskViewConfig
    {
    }
}
