/*
 * Responder config carrying the timing block whose responseTime sets the timeout.
 */
using UnityEngine;
using TaskPattern;
using EFMatCongruency;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchResponderConfig : GeneralTaskResponderConfig {
		public EFMatCongruencyTimingConfig ruleSwitchTimingConfig;
    }
}
