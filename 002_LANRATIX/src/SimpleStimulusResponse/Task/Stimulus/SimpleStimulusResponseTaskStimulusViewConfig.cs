/*
 * Configures one stimulus presentation: the item whose resources are shown, timing settings, and
 * the practice and assessment feedback configs. It also holds the logger that receives the onset
 * time and is passed to the feedback applicator.
 */
using TaskPattern;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Timing;

namespace SimpleStimulusResponse.Task.Stimulus
{
    public class SimpleStimulusResponseTaskStimulusViewConfig : ITaskViewConfig
    {
        public ISimpleStimulusResponseEventLogger trialEventLogger;
        public SimpleStimulusResponseTaskItemConfig itemConfig;
        public SimpleStimulusResponseTaskTimingConfig timingConfig;
        
        public SimpleStimulusResponseTaskFeedbackConfig practiceFeedbackConfig;
        public SimpleStimulusResponseTaskFeedbackConfig assessmentFeedbackConfig;
    }
}
