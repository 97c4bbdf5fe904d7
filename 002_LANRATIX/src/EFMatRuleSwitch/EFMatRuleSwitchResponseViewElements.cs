/*
 * Scene references for response buttons A and B, reported as indices 0 and 1.
 */
using EFMatCongruency;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchResponseViewElements : EFMatCongruencyResponseViewElements {
		public EFMatRuleSwitchResponseItemViewElements responseA;
		public EFMatRuleSwitchResponseItemViewElements responseB;
	}
}
