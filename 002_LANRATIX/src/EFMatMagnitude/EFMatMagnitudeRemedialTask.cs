/*
 * A remedial run of the practice task that never reports failed practice.
 */
using TaskPattern;

namespace EFMatMagnitude
{
	public class EFMatMagnitudeRemedialTask : EFMatMagnitudePracticeTask, IRemedialTask
	{
		protected override bool FailedPractice()
		{
			return false;
		}
	}
}
