/*
 * Remedial variant of the practice task whose FailedPractice check always returns false.
 */
using System.Net.Http;
using TaskPattern;

namespace EFMatCorsi {
public class EFMatCorsiRemedialTask : EFMatCorsiPracticeTask, TaskPattern.IRemedialTask {
    protected override bool FailedPractice() {
        return false;
    }
}
}
