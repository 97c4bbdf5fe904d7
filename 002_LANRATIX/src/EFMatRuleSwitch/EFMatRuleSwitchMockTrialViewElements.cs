/*
 * Scene references for the mock trial view: the stimulus and response elements, plus the stimulus
 * set that supplies their sprites and colors.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchMockTrialViewElements : EFMatMockTrialViewElements
    {
        public EFMatRuleSwitchStimulusViewElements stimulusViewElements;
        public EFMatRuleSwitchResponseViewElements responseViewElements;
        public EFMatCongruencyStimulusSet stimulusSet;

    }
}
