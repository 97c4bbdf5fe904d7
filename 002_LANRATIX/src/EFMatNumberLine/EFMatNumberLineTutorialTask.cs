/*
 * Tutorial task that overrides logger finalization to do nothing.
 */
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineTutorialTask : EFMatTutorialTask {

		protected override void FinalizeLoggers() {
			// no-op
		}
	}
}
