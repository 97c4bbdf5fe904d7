/*
 * Supplies the parts of a countermanding task by overriding the factory hooks of the congruency
 * base builder. Each Use hook returns a new countermanding object (task, task view, stimulus view,
 * responder, response view, responder config, loggers and accumulator), except the three
 * view-element hooks, which return null. The responder config is built around the timing config
 * passed in.
 */
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
    public class EFMatCountermandingBaseTaskBuilder : EFMatCongruencyBaseTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new EFMatCountermandingTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new EFMatCountermandingTaskView();
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            // Returns null, so this hook supplies no task view elements; the stimulus and response
            // element hooks do the same.
            return null;
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatCountermandingStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new EFMatCountermandingResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatCountermandingResponseView();
        }

        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            // The as-cast gives null when timingConfig is null or not a congruency timing config,
            // so the responder config can end up with no timing config.
            return new EFMatCountermandingResponderConfig { timingConfig = timingConfig as EFMatCongruencyTimingConfig };
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return null;
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new EFMatCountermandingTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new EFMatCountermandingSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new EFMatCountermandingAccumulator();
        }

        /// <summary>
        /// The key is not read, so every call returns a new countermanding item configurator.
        /// </summary>
        protected virtual EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new EFMatCountermandingItemConfigurator();
        }
    }
}
