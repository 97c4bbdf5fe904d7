/*
 * Remedial task that keeps the practice error counting but reports practice as passed, because
 * FailedPractice returns false.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatRemedialTask : EFMatPasatPracticeTask,
		IRemedialTask
    {
        protected override bool FailedPractice()
		{
			return false;
		}
	}
}
