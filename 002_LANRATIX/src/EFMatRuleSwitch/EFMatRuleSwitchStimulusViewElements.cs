using EFMatCongruency;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchStimulusViewElements : EFMatCongruencyStimulusViewElements {
		/// <summary>
		/// Elements for the single stimulus item, bound when its view is first created.
		/// </summary>
		public EFMatRuleSwitchStimulusItemViewElements stimViewElements;
	}
}
