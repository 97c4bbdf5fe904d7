/*
 * Flanker tutorial task whose logger finalization is overridden to do nothing.
 */
using EFMat;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerTutorialTask : EFMatTutorialTask
    {
        protected override void FinalizeLoggers() {
            
        }
    }
}
