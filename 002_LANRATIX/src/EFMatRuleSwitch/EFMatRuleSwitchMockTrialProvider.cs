/*
 * Supplies the rule-switch mock trial view; it logs every CreateView call but creates the view
 * only once.
 */
using UnityEngine;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchMockTrialProvider : EFMat.MockTrialProvider
    {
        protected override void CreateView()
        {
            Debug.Log("[EFMatRuleSwitchMockTrialProvider] CreateView\n");
            if (View == null) View = new EFMatRuleSwitchMockTrialView();
        }
    }
}
