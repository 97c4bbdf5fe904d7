/*
 * Groups the post-trial feedback settings for the stimulus view and the response items with the
 * feedback resources, such as messages, that the applicators present.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleStimulusResponse.Task.Feedback.Config.Settings;
using SimpleStimulusResponse.Task.Feedback.Resource;

namespace SimpleStimulusResponse.Task.Feedback.Config
{
    public class SimpleStimulusResponseTaskFeedbackConfig
    {
        public SimpleStimulusResponseStimFeedbackSettings stimSettings;

        public SimpleStimulusResponseResponseFeedbackSettings responderSettings;

        public List<ISimpleStimulusResponseFeedbackResource> resources;
    }
}
