/*
 * Durations in seconds: single and mixed block lengths, time per row, and itiTime.
 */
using TaskPattern;

namespace EFMatCancellation
{
	public class EFMatCancellationTimingConfig : GeneralTaskTimingConfig
	{
		// Seconds
		public float singleBlockLength;
		public float mixedBlockLength;
		public float timePerRow;
		public float itiTime;
	}
}
