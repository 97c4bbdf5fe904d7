/*
 * Configures the response view with the button labels (one per visible button) and the practice
 * and assessment feedback configs chosen by trial type. It also holds the trial event logger that
 * is passed to the feedback applicator.
 */
using System.Collections.Generic;
using TaskPattern;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Logging.Events;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Response
{
    public class SimpleStimulusResponseTaskResponseViewConfig : ITaskViewConfig
    {
        public ISimpleStimulusResponseEventLogger trialEventLogger;
        public SimpleStimulusResponseTaskFeedbackConfig practiceFeedbackConfig;
        public SimpleStimulusResponseTaskFeedbackConfig assessmentFeedbackConfig;

        public List<string> responseLabels = new List<string>();
    }
}
