/*
 * Remedial run of the flanker practice task that reports practice as passed whatever its error
 * count.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerRemedialTask : EFMatFlankerPracticeTask, IRemedialTask
    {
        protected override bool FailedPractice() {
            return false;
        }
    }
}
