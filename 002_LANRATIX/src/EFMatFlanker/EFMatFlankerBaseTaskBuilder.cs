/*
 * Supplies the Flanker task, stimulus and response views, responder, loggers and accumulator to
 * the congruency base builder. It also maps a stimulus type to the string key that picks the item
 * configurator and, in the assessment builder, the stimulus set. Each stage's builder derives from
 * it and replaces only what differs.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerBaseTaskBuilder : EFMatCongruencyBaseTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new EFMatFlankerTask();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatFlankerStimulusView();
        }

        /// <summary>
        /// There are no stimulus view elements by default; the assessment and tutorial builders
        /// override this with the task's stimulus view elements.
        /// </summary>
        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new EFMatFlankerResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatFlankerResponseView();
        }

        /// <summary>
        /// The as-cast gives a null timingConfig when the argument is null or is not an
        /// EFMatCongruencyTimingConfig.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            return new EFMatFlankerResponderConfig()
            {
                timingConfig = timingConfig as EFMatCongruencyTimingConfig
            };
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new EFMatFlankerTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new EFMatFlankerSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new EFMatFlankerAccumulator();

        }

        /// <summary>
        /// Only "arrows" and "catsanddogs" produce a configurator; any other key, including the
        /// "max" fallback from StimTypeToKey, returns null.
        /// </summary>
        protected virtual EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            switch (stimTypeKey)
            {
                case "arrows":
                    return new EFMatFlankerItemConfiguratorArrows();
                case "catsanddogs":
                    return new EFMatFlankerItemConfiguratorCatsAndDogs();
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Shapes maps to "arrows" and CatsAndDogs to "catsanddogs"; every other stimulus type maps
        /// to "max".
        /// </summary>
        protected virtual string StimTypeToKey(EFMatCongruency.EFMatCongruencyDatasetItem.StimType stimType)
        {
            var key = default(string);

            switch (stimType)
            {
                case EFMatCongruencyDatasetItem.StimType.Shapes:
                    key = "arrows";
                    break;
                case EFMatCongruencyDatasetItem.StimType.CatsAndDogs:
                    key = "catsanddogs";
                    break;
                default:
                    key = "max";
                    break;
            }

            return key;
        }
    }
}
