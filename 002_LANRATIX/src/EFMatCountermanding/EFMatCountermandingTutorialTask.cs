/*
 * Tutorial task whose logger finalization does nothing.
 */
using EFMat;

namespace EFMatCountermanding
{
    public class EFMatCountermandingTutorialTask : EFMatTutorialTask
    {
        protected override void FinalizeLoggers()
        {
        }
    }
}
