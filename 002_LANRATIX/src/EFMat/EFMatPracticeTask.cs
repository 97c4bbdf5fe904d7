/*
 * A practice task whose output always reports completedOk as true.
 */
using TaskPattern;
using UnityEngine;

namespace EFMat {
	public class EFMatPracticeTask : GeneralTask, IPracticeTask {

		public override ITaskOutput TaskOutput() {
			// A new output object is built on each call; failedPractice is not set here, and it is
			// the field the controller checks when choosing a remedial task.
			return new EFMatTaskOutput() {
				completedOk = true,
			};
		}
	}
}
