/*
 * Rule-switch variant of the congruency base builder. Its factory hooks return the rule-switch
 * task, views, responder, loggers and accumulator, while the rest of the build flow comes from the
 * congruency base. ItemConfiguratorWithKey and StimTypeToKey are virtual hooks that the assessment
 * builders call.
 */
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchBaseTaskBuilder : EFMatCongruency.EFMatCongruencyBaseTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new EFMatRuleSwitchTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new EFMatRuleSwitchTaskView();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatRuleSwitchStimulusView();
        }

        /// <summary>
        /// No stimulus view elements at this level. EFMatRuleSwitchAssessmentTaskBuilder overrides
        /// this to supply them.
        /// </summary>
        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new EFMatRuleSwitchResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatRuleSwitchResponseView();
        }

        /// <summary>
        /// timingConfig is cast to EFMatCongruencyTimingConfig, so a null or different type leaves
        /// ruleSwitchTimingConfig null.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            return new EFMatRuleSwitchResponderConfig
            {
                ruleSwitchTimingConfig = timingConfig as EFMatCongruency.EFMatCongruencyTimingConfig,
            };
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new EFMatRuleSwitchTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new EFMatRuleSwitchSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new EFMatRuleSwitchAccumulator();
        }

        /// <summary>
        /// Ignores the key and always returns a new EFMatRuleSwitchItemConfigurator.
        /// </summary>
        protected virtual EFMatCongruency.EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new EFMatRuleSwitchItemConfigurator();
        }

        /// <summary>
        /// Every stim type maps to the key "default".
        /// </summary>
        protected virtual string StimTypeToKey(EFMatCongruency.EFMatCongruencyDatasetItem.StimType stimType)
        {
            return "default";
        }
    }
}
