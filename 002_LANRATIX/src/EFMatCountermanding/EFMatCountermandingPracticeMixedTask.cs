/*
 * Marks practice failed when correct trials fall below the config's mixed-practice minimum,
 * replacing the error-count rule.
 */
using EFMat;

namespace EFMatCountermanding
{
    public class EFMatCountermandingPracticeMixedTask : EFMatCountermandingPracticeTask
    {
        protected override bool FailedPractice()
        {
            return practiceCorrect < _taskConfig.numMixedPracticeMinCorrect;
        }
    }
}
