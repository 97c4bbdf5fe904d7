/*
 * Per-trial stimulus config; itemConfig supplies the line limits and the target number text.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineStimulusViewConfig : ITaskViewConfig {
		public EFMatNumberLineItemConfig itemConfig;
		public EFMatNumberlineTimingConfig timingConfig;
	}
}
