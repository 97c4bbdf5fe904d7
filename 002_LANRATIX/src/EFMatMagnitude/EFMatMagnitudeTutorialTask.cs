/*
 * Tutorial task that skips logger finalization at the end.
 */
using UnityEngine;
using EFMat;

namespace EFMatMagnitude
{
	public class EFMatMagnitudeTutorialTask : EFMatTutorialTask {
		protected override void FinalizeLoggers()
		{
		}
	}
}
