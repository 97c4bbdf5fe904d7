/*
 * Remedial run of the practice task that still counts errors but always reports failedPractice as
 * false.
 */
using ModalPattern;
using EFMat;
using EFMatComparison;
using Engine;
using Analytics;
using TaskPattern;

namespace EFMatStroop {
  public class EFMatStroopRemedialTask : EFMatStroopPracticeTask, IRemedialTask {
    
    override protected bool FailedPractice() {
      return false;
    }
  }
}
