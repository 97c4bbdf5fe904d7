/*
 * Hides the response items when the feedback config's responder settings disable them. The trial
 * feedback properties passed in are not read.
 */
using System.Linq;
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Feedback.Config.Settings;

namespace SimpleStimulusResponse.Task.Feedback.Config.Applicator
{

/// <summary>
/// Applicator that applies response response-feedback settings/configurations to a response view.
/// </summary>
public class SimpleStimulusResponseResponseFeedbackApplicator : SimpleStimulusResponseFeedbackApplicatorBase
{
    private SimpleStimulusResponseTaskResponseViewElements responseElements;
    public SimpleStimulusResponseResponseFeedbackApplicator(
                SimpleStimulusResponseTaskFeedbackConfig config, 
                SimpleStimulusResponseTaskFeedbackViewElements feedbackElements,
                SimpleStimulusResponseEventLogger eventLogger, 
                SimpleStimulusResponseTaskResponseViewElements responseElements) : base(config, feedbackElements, eventLogger)
    {
        this.responseElements = responseElements;
    }

    public override void ApplyFeedbackConfig(SimpleStimulusResponseTaskFeedbackProperties props)
    {
        ApplyResponseSettings();
        
    }

    private void ApplyResponseSettings()
    {
        // A missing config or missing responder settings leaves the response items as they are.
        SimpleStimulusResponseResponseFeedbackSettings settings = config?.responderSettings;
        
        if (settings == null) return;

        // Items are only ever deactivated here. With enableItem true nothing runs, so items hidden
        // earlier are not reactivated, and inside the loop enableItem is always false.
        if (!settings.enableItem)
            foreach (var gameObj in responseElements.responseItems.Select((responseItem) => responseItem.gameObject))
                gameObj.SetActive(settings.enableItem);
                
    }

}
}
