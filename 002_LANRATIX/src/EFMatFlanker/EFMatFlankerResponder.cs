/*
 * Collects a flanker response. The responder always allows a timeout, using the configured
 * response time, and builds its output from the response view's response time and tapped index.
 */
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerResponder : EFMatCongruencyResponder
    {
        private EFMatFlankerResponderConfig config => Config as EFMatFlankerResponderConfig;

        protected override bool CanTimeout()
        {
            return true;
        }

        protected override float TimeoutDurationInSeconds()
        {
            // Because config is an as-cast, a missing responder config, or one that is not a
            // flanker responder config, falls back to a 15-second timeout.
            return config == null ? 15f : config.timingConfig.responseTime;
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender) {
            EFMatFlankerResponseView responseView = sender as EFMatFlankerResponseView;
            // On timeout, responseTime and tappedIndex are set to -1 instead of being read from
            // the view, so the sender is only used when a response was made.
            return new EFMatFlankerResponderOutput {
                startTime = _startTime,
                elapsedTime = _elapsedTime,
                responseTime = (_noResponseTimeout) ? -1d : responseView.GetResponseTime(),
                tappedIndex = (_noResponseTimeout) ? -1 : responseView.GetTappedIndex(),
                timedOut = _noResponseTimeout
            };
        }
    }
}
