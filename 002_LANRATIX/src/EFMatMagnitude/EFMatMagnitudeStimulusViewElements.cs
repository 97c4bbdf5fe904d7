/*
 * Stimulus layout references: the two number-item element sets and the divider shown between them.
 */
using EFMatComparison;
using UnityEngine;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeStimulusViewElements : EFMatComparisonStimulusViewElements
    {
        public EFMatMagnitudeStimulusItemViewElements stimAViewElements;
        public EFMatMagnitudeStimulusItemViewElements stimBViewElements;
        public Transform divider;
    }
}
