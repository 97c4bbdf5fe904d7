using UnityEngine;
using ZENTANOR;
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Util;
using RALNOFEN.App;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// Differs from the mixed practice only in which remedial threshold it reads.
    /// </summary>
    public class EFMatRuleSwitchPracticeSingleTask : EFMatRuleSwitchPracticeTask
    {
        // Evaluation Helpers
        protected override bool FailedPractice()
        {
            // We restart the practices if we make at least _taskConfig.singlePracticeErrorsForRemedial mistakes in practice.
            return PracticeMissCount() >= _taskConfig.singlePracticeErrorsForRemedial;
        }
    }
}
