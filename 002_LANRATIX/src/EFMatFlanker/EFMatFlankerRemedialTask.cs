using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerRemedialTask : EFMatFlankerPracticeTask, IRemedialTask
    {
        protected virtual bool FailedPractice() {
            return false;
        }
    }
}
