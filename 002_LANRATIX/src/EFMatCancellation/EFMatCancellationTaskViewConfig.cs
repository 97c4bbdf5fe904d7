/*
 * Whether the block timer is used, and its length in seconds; GetTimerDuration gives 0 when it is
 * unused.
 */
using TaskPattern;

namespace EFMatCancellation
{
	public class EFMatCancellationTaskViewConfig : ITaskViewConfig
	{
		public bool usingTimer;
		public float timerDuration;
	}
}
