/*
 * Task type whose FinalizeLoggers override has an empty body, so that step does nothing.
 */
using TaskPattern;

namespace EFMat{
	public class EFMatSplashTask : GeneralTask {
		protected override void FinalizeLoggers () {
		}
	}
}
