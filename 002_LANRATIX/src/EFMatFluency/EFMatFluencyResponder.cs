/*
 * Responder for fluency trials that always allows a timeout and builds the trial's response output
 * from the fluency response view. The timeout length comes from the timing config. Once start-up
 * finishes, the response view is notified through ResponderFinishedStartup.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyResponder : GeneralTaskResponder 
    {
        private EFMatFluencyResponderConfig _config => Config as EFMatFluencyResponderConfig;

        protected override bool CanTimeout()
        {
            return true;
        }
        protected override float TimeoutDurationInSeconds()
        {
            // Without a fluency config, the timeout falls back to 15 seconds.
            if (_config == null)
            {
                return 15.0f;
            }

            return _config.timingConfig.ResponseTime;
        }
        protected override void OnTimeout()
        {
            Debug.Log("[EFMatFluencyResponder] OnTimeout\n");
        }

        protected override void DoFinishBegin()
        {
            base.DoFinishBegin();
            if (TaskView is GeneralTaskResponseView responseView)
            {
                responseView.ResponderFinishedStartup();
            }
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            // The sender must be an EFMatFluencyResponseView, since the answer options and
            // selected answer are read from it. responseTime is the epoch time at the moment this
            // output is built.
            EFMatFluencyResponseView view = sender as EFMatFluencyResponseView;
            return new EFMatFluencyResponderOutput()
            {
                startTime =  _startTime,
                answerOptions = view.GetAnswerOptions(),
                selectedAnswer = view.GetSelectedAnswer(),
                elapsedTime = _elapsedTime,
                timedOut = _noResponseTimeout,
                responseTime = RALNOFEN.Utility.Epoch.Time
            };
        }
    }
}
