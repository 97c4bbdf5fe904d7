/*
 * Applies stimulus feedback after a trial. It first switches the stimulus audio, video, image and
 * label components on or off from the config's stim settings, then walks the config's feedback
 * resources. For a message resource, it shows the feedback item with the correct or incorrect
 * message, chosen by the trial result, after replacing bracketed placeholders with values from the
 * event logger's current log. Any other resource type is only reported as an error.
 */
using SimpleStimulusResponse.Task.Feedback.Config.Settings;
using SimpleStimulusResponse.Task.Feedback.Resource;
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Stimulus;
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Feedback.Config.Applicator
{

/// <summary>
/// Applicator that applies stim-feedback settings/configurations to a stim view.
/// </summary>
public class SimpleStimulusResponseStimFeedbackApplicator : SimpleStimulusResponseFeedbackApplicatorBase
{
    private SimpleStimulusResponseTaskStimulusViewElements stimElements;

    public SimpleStimulusResponseStimFeedbackApplicator(
                    SimpleStimulusResponseTaskFeedbackConfig config, 
                    SimpleStimulusResponseTaskFeedbackViewElements feedbackElements,
                    SimpleStimulusResponseEventLogger trialEventLogger,
                    SimpleStimulusResponseTaskStimulusViewElements stimElements) : base(config, feedbackElements, trialEventLogger)
    {
        this.stimElements = stimElements;
    }

    public override void ApplyFeedbackConfig(SimpleStimulusResponseTaskFeedbackProperties props)
    {
        ApplyStimSettings();

        // Stim settings are applied first, so they take effect even when there are no resources.
        if(config?.resources == null)
        {
            return;
        }

        foreach(ISimpleStimulusResponseFeedbackResource resource in config.resources)
        {
            if(resource is SimpleStimulusResponseMessageFeedbackResource messageResource)
            {
                PresentMessageFeedback(props, messageResource);
            }
            else{Debug.LogError("Unable to present unrecognized feedback resource: " + resource.GetType().Name);}
        }
    }


    private void ApplyStimSettings()
    {
        SimpleStimulusResponseStimFeedbackSettings settings = config?.stimSettings;

        if (settings == null) return;

        stimElements.ralnofenClipPlayer.enabled = settings.enableAudio;
        stimElements.mediaPlayer.enabled = settings.enableVideo;
        // Video playback and its on-screen display share the single enableVideo flag.
        stimElements.displayUGUI.enabled = settings.enableVideo;
        stimElements.image.enabled = settings.enableImage;
        stimElements.label.enabled = settings.enableLabel;
    }


    private void PresentMessageFeedback(SimpleStimulusResponseTaskFeedbackProperties props, SimpleStimulusResponseMessageFeedbackResource messageFeedback)
    {
        SimpleStimulusResponseTaskFeedbackItem feedbackItemView = feedbackElements.feedbackItem;

        // Every message resource writes to the same feedback item, so with several of them only
        // the last one's text remains.
        feedbackItemView.gameObject.SetActive(true);

        string message;

        if(props.isCorrect)
        {
            message = messageFeedback.CorrectMessage;
        }

        else
        {
            message = messageFeedback.IncorrectMessage;
        }



        // Placeholders are resolved against the log as it stands when feedback is shown, so values
        // such as reactionTime must already be logged by then.
        message = ReplacePlaceholders(message, trialEventLogger.EventLog);

        feedbackItemView.displayText.text = message;
    }


    private string ReplacePlaceholders(string input, System.Collections.Generic.Dictionary<string, ISimpleStimulusResponseEvent> valueDictionary)
    {
        // Matches a word-character name in square brackets. Group 0 is the whole "[name]" token
        // and group 1 is the bare name used as the log key. For example, "[reactionTime] ms"
        // becomes "412 ms" when reactionTime is logged as the string "412".
        string pattern = @"\[(\w+)\]";
        MatchCollection matches = Regex.Matches(input, pattern);

        foreach(Match match in matches)
        {
            string placeholder = match.Groups[0].Value;
            string key = match.Groups[1].Value;

            // Names that are not in the log stay in the text unchanged. Replace swaps every
            // occurrence, so a repeated placeholder is fully handled on its first match.
            if(valueDictionary.ContainsKey(key))
            {
                var valueEvent = valueDictionary[key] as SimpleStimulusResponseValueEvent;
                input = input.Replace(placeholder, (string)valueEvent.Value);
            }
        }

        return input;
    }
}
}
