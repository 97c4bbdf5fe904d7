/*
 * Works like the practice task, but FailedPractice is fixed to false, so the inherited TaskOutput
 * reports failedPractice false.
 */
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationRemedialTask : EFMatCancellationPracticeTask, IRemedialTask {

        override protected bool FailedPractice()
        {
            return false;
        }

    }
}
