/*
 * Response view settings: the timing used for the enable delay, plus the stimulus set and
 * per-button item configs that pick each button's shape and color.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchResponseViewConfig : EFMatCongruencyResponseViewConfig {
		public EFMatRuleSwitchTimingConfig timingConfig;
		public EFMatCongruencyStimulusSet stimulusSet;
		public EFMatCongruencyItemConfig responseAConfig;
		public EFMatCongruencyItemConfig responseBConfig;
		public float cueTime = 0.5f;
    }
}
