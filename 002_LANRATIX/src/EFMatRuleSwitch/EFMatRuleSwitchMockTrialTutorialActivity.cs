/*
 * Builds the rule-switch tutorial activity view around the mock trial view and configures it to
 * run its sequences without pausing for the user.
 */
using UnityEngine;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchMockTrialTutorialActivity : MockTrialActivity
    {
        protected override void CreateView()
        {
            if (View == null)
            {
                View = new EFMatRuleSwitchMockTrialTutorialActivityView()
                    .SetMockTrialView(MockTrialView());  
            }
        }
        
        protected override void SetViewConfig()
        {
            // Sequences continue automatically, and only the info view settings are carried over
            // from the activity config.
            View.SetConfig(new MockTrialActivityViewConfig
            {
                autoContinueAfterSequences = true,
                waitForUserToContinue = false,
                infoViewConfig = _config.infoViewConfig
            });
        }
    }
}
