/*
 * Remedial run of the practice task that never reports failed practice, however many errors occur.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineRemedialTask : EFMatNumberLinePracticeTask, IRemedialTask {

		protected override bool FailedPractice() {
			return false;
		}
	}
}
