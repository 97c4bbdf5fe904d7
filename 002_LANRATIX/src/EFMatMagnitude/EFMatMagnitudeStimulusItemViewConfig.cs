/*
 * Item view config holding the comparison item whose number is displayed.
 */
using EFMatComparison;
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeStimulusItemViewConfig : ITaskViewConfig
    {
        public EFMatComparisonItemConfig itemConfig;
    }
}
