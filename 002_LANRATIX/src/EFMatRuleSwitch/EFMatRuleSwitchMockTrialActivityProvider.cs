/*
 * Supplies the rule-switch tutorial activity, creating it on the first CreateActivity call and
 * reusing it on later calls.
 */
using UnityEngine;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchMockTrialActivityProvider : EFMat.MockTrialActivityProvider
    {
        protected override void CreateActivity()
        {
            if (Activity == null)
            {
                Activity = new EFMatRuleSwitchMockTrialTutorialActivity();
            }
        }
    }
}
