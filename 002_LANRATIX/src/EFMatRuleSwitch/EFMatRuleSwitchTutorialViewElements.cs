/*
 * Tutorial scene references: stimulus and response elements plus the stimulus set used for sprites
 * and colors.
 */
using TaskPattern;
using EFMat;
using UnityEngine;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchTutorialViewElements : EFMatTutorialViewElements {
		public EFMatRuleSwitchStimulusViewElements stimulusViewElements;
		public EFMatRuleSwitchResponseViewElements responseViewElements;
		public EFMatCongruencyStimulusSet stimulusSet;
	}
}
