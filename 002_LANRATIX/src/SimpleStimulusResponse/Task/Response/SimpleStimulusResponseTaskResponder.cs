/*
 * Takes the base responder's timeout settings from its config, and packages the start time,
 * elapsed time and timeout flag into the responder output.
 */
using TaskPattern;
using SimpleStimulusResponse.Task.Timing;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Response
{
    public class SimpleStimulusResponseTaskResponder : GeneralTaskResponder
    {
        private SimpleStimulusResponseTaskResponderConfig _config
        {
            get { return Config as SimpleStimulusResponseTaskResponderConfig; }
        }
        
        protected override bool CanTimeout()
        {
            // Without a responder config or a timing config, trials are allowed to time out.
            return _config?.timingConfig?.canTrialTimeout ?? true;
        }

        protected override float TimeoutDurationInSeconds()
        {
            // Uses a 15-second timeout when there is no responder config.
            return _config?.timingConfig.trialTimeoutTime ?? 15f;
        }

        protected override void OnTimeout()
        {
            Debug.Log("[SimpleStimulusResponseTaskResponder] OnTimeout\n");
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            return new SimpleStimulusResponseTaskResponderOutput()
            {
                startTime = _startTime,
                elapsedTime = _elapsedTime,
                timedOut = _noResponseTimeout
            };
        }
    }
}
