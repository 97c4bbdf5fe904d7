/*
 * Marks practice failed when correct trials fall below the config's single-practice minimum,
 * numPracticeMinCorrect.
 */
using EFMat;

namespace EFMatCountermanding
{
    public class EFMatCountermandingPracticeSingleTask : EFMatCountermandingPracticeTask
    {
        protected override bool FailedPractice()
        {
            return practiceCorrect < _taskConfig.numPracticeMinCorrect;
        }
    }
}
