/*
 * Response view settings. useSubmit defaults to true, and itemConfig's number set decides whether
 * answers are scaled by 1000.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineResponseViewConfig : ITaskViewConfig {
		public EFMatNumberlineTimingConfig timingConfig;
		public EFMatNumberLineItemConfig itemConfig;
		public bool useSubmit = true;
	}
}
