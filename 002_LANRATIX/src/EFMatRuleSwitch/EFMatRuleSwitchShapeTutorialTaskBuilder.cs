/*
 * Turns the mixed tutorial into a shape tutorial by overriding the four hooks that
 * EFMatRuleSwitchTutorialTaskBuilder reads when building its intro config. These are the Shapes
 * mock trial type, the title, the body and the shape tutorial view elements.
 */
using UnityEngine;
using EFMatCongruency;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchShapeTutorialTaskBuilder : EFMatRuleSwitchTutorialTaskBuilder {
		protected override EFMatRuleSwitchMockTrialViewConfig.MockTrialType UseMockTrialType() {
			return EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Shapes;
		}
		protected override string TutorialTitle() {
			return "Tutorial";
		}
		protected override string TutorialBody() {
			return "Tap on the matching shape.";
		}
		protected override EFMatTroActivityViewElements TutorialElements() {
			return _viewElements.mockTrialTutorialShapeViewElements;
		}
	}
}
