/*
 * Remedial run that evaluates like practice but never reports failure.
 */
using TaskPattern;

namespace EFMatCountermanding
{
    public class EFMatCountermandingRemedialTask : EFMatCountermandingPracticeTask, IRemedialTask
    {
        protected override bool FailedPractice()
        {
            return false;
        }
    }
}
