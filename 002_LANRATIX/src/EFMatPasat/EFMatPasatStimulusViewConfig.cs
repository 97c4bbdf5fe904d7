/*
 * Stimulus settings: timing, the item config passed to the equation subview, and a cueTime that
 * defaults to 1.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatPasat
{
	public class EFMatPasatStimulusViewConfig : ITaskViewConfig
	{
        public EFMatPasatTimingConfig timingConfig;

        public EFMatPasatItemConfig itemConfig;

        public float cueTime = 1f;
	}
}
