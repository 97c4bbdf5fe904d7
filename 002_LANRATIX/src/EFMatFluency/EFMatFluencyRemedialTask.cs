/*
 * Remedial run of the practice task that never reports failed practice, whatever the error count.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyRemedialTask : EFMatFluencyPracticeTask, IRemedialTask
    {
        protected override bool FailedPractice()
        {
            return false;
        }
    }
}
