/*
 * Configures the rule-switch tutorial for colors through the parent tutorial builder's hooks:
 * Colors mock trials, title and body text, and the color tutorial view elements.
 */
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchColorTutorialTaskBuilder : EFMatRuleSwitchTutorialTaskBuilder
    {
        protected override EFMatRuleSwitchMockTrialViewConfig.MockTrialType UseMockTrialType()
        {
            return EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Colors;
        }

        protected override string TutorialTitle()
        {
            return "Tutorial";
        }

        protected override string TutorialBody()
        {
            return "Tap on the matching color.";
        }

        /// <summary>
        /// These elements are used only by the color tutorial.
        /// </summary>
        protected override EFMatTroActivityViewElements TutorialElements()
        {
            return _viewElements.mockTrialTutorialColorViewElements;
        }

    }
}
