/*
 * Makes the tutorial task skip logger finalization by leaving its FinalizeLoggers override empty.
 */
using EFMat;

namespace EFMatCancellation
{
    public class EFMatCancellationTutorialTask : EFMatTutorialTask
    {
        override protected void FinalizeLoggers()
        {
            // otherwise logging report failure
        }
    }
}
