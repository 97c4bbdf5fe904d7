using UnityEngine;
using ZENTANOR;
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Util;
using RALNOFEN.App;
using EFMat;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// Differs from the single-rule practice only in which remedial threshold it reads.
    /// </summary>
    public class EFMatRuleSwitchPracticeMixedTask : EFMatRuleSwitchPracticeTask
    {
        // Evaluation Helpers
        protected override bool FailedPractice()
        {
            // We restart the practices if we make at least _taskConfig.mixedPracticeErrorsForRemedial mistakes in practice.
            return PracticeMissCount() >= _taskConfig.mixedPracticeErrorsForRemedial;
        }
    }
}
