/*
 * Item view settings: the sprite, color and label text, plus the timing block that supplies both
 * delays.
 */
using UnityEngine;
using TaskPattern;
using EFMatCongruency;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchStimulusItemViewConfig : ITaskViewConfig {
		public Sprite sprite;
    	public Color color;
    	public string typeIndicator;
    	public double preTaskTime;
    	public EFMatRuleSwitchTimingConfig ruleSwitchTimingConfig;
    }
}
