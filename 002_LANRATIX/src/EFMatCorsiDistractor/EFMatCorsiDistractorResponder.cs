/*
 * Sets how long a trial may wait for a response and packages the response as output. The timeout
 * length comes from the responder config, and a timeout cancels any drag on the response view. The
 * output combines inherited timing fields with the click time that the view recorded.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;
using RALNOFEN.Utility;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponder : GeneralTaskResponder
    {
        private EFMatCorsiDistractorResponderConfig _config => Config as EFMatCorsiDistractorResponderConfig;

        protected override bool CanTimeout() { return true; }

        protected override float TimeoutDurationInSeconds() 
        { 
            // Config is reached through an as-cast, so a missing config or one of another type
            // gives null, and the timeout then falls back to 15 seconds.
            if (_config == null) { return 15.0f; }
            return _config.timingConfig.responseTime;
        }

        protected override void OnTimeout()
        {
            (TaskView as EFMatCorsiDistractorResponseView)?.HandleTimeout();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {

            // The view is dereferenced without a check, so sender must be an
            // EFMatCorsiDistractorResponseView.
            var view = sender as EFMatCorsiDistractorResponseView;
            var answerOutput = new EFMatCorsiDistractorResponderOutput
            {
                startTime = _startTime,
                elapsedTime = _elapsedTime,
                timedOut = _noResponseTimeout,
                responseTime = Epoch.Time,
                firstClickTime = view.GetClickTime()
            };
            return answerOutput;
        }
    }
}
