/*
 * Single-rule practice run, judged failed once errors reach numPracticeMinCorrect.
 */
using EFMat;

namespace EFMatCountermanding
{
    public class EFMatCountermandingPracticeSingleTask : EFMatCountermandingPracticeTask
    {
        protected override bool FailedPractice()
        {
            return PracticeMissCount() >= _taskConfig.numPracticeMinCorrect;
        }
    }
}
