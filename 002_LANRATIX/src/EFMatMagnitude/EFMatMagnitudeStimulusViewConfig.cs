/*
 * Stimulus view config naming the comparison items drawn on the left and right.
 */
using EFMatComparison;
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeStimulusViewConfig : EFMatComparisonStimulusViewConfig
    {
        public EFMatComparisonItemConfig stimConfigLeft;
        public EFMatComparisonItemConfig stimConfigRight;
    }
}
