/*
 * Tutorial task whose FinalizeLoggers override is empty, so the base finalization does not run.
 */
using ModalPattern;
using EFMat;
using EFMatComparison;
using Engine;
using Analytics;

namespace EFMatStroop {
  public class EFMatStroopTutorialTask : EFMatTutorialTask {
    protected override void FinalizeLoggers() {
    }
  }
}
