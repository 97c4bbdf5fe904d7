/*
 * Config for the mock trial view; mockTrialType picks which layout ShowDefaultTrial draws.
 */
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchMockTrialViewConfig : EFMatMockTrialViewConfig
    {
        public enum MockTrialType
        {
            Shapes,
            Colors,
            Mixed
        }

        public MockTrialType mockTrialType;
    }
}
