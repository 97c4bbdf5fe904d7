/*
 * Times a magnitude response and writes the tapped side into the responder output. When the
 * configured response time runs out, OnTimeout clears the response view, and ConstructOutput then
 * records a timeout.
 */
using UnityEngine;
using TaskPattern;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeResponder : EFMatComparisonResponder
    {
        EFMatMagnitudeResponderConfig config => (Config as EFMatMagnitudeResponderConfig);

        protected override bool CanTimeout()
        {
            return true;
        }

        protected override float TimeoutDurationInSeconds()
        {
            // Uses 15 seconds when Config is not an EFMatMagnitudeResponderConfig.
            return (config == null) ? 15.0f : config.timingConfig.responseTime;
        }

        protected override void OnTimeout()
        {
            (TaskView as EFMatMagnitudeResponseView).HandleTimeout();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            var responseView = sender as EFMatMagnitudeResponseView;

            return new EFMatMagnitudeResponderOutput
            {
                startTime = _startTime,
                elapsedTime = _elapsedTime,
                responseTime = _noResponseTimeout ? _startTime : responseView.GetResponseTime(),
                tappedIndex = _noResponseTimeout ? -1 : responseView.GetTappedIndex(),
                timedOut = _noResponseTimeout

            };
        }
    }
}
