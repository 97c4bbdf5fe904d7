using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchStimulusViewConfig : EFMatCongruencyStimulusViewConfig {
		/// <summary>
		/// Timing for the item view: preTaskTime delays the image and stimDisplayTime hides it.
		/// </summary>
		public EFMatRuleSwitchTimingConfig ruleSwitchTimingConfig;
		public EFMatCongruencyStimulusSet stimulusSet;
		public EFMatCongruencyItemConfig stimConfig;
    	public double preTaskTime;
    }
}
