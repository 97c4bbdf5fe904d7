/*
 * Response view settings: timing, plus the item config whose minSum sets the first button number
 * and whose previousCueNumber marks the first trial.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatPasat
{
    public class EFMatPasatResponseViewConfig
    : ITaskViewConfig
    {
        public EFMatPasatTimingConfig timingConfig;

        public EFMatPasatItemConfig itemConfig;
    }
}
