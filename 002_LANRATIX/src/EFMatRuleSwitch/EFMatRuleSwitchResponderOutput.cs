/*
 * Adds the tapped button index to responder output; -1 means timeout.
 */
using EFMatCongruency;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchResponderOutput : EFMatCongruencyResponderOutput {
        public int tappedIndex;
    }
}
