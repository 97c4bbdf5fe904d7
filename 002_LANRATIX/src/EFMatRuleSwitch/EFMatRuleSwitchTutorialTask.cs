using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
    /// <summary>
    /// Tutorial task whose logger finalization step does nothing.
    /// </summary>
    public class EFMatRuleSwitchTutorialTask : EFMatTutorialTask {
        protected override void FinalizeLoggers() {
        }
    }
}
