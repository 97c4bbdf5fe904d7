/*
 * Per-button render settings; the response presenter fills sprite and color.
 */
using UnityEngine;
using TaskPattern;
using EFMatCongruency;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchResponseItemViewConfig : ITaskViewConfig {
		public Sprite sprite;
    	public Color color;
    	public EFMatRuleSwitchTimingConfig ruleSwitchTimingConfig;
	}
}
