/*
 * Responder for countermanding trials that can always time out, after the timing config's
 * responseTime, or after 15 seconds when no config of this type is set. On timeout it tells the
 * response view, which records the timeout and ends the response. The output then packs the start,
 * response and elapsed times with that view's timeout flag.
 */
using EFMatCongruency;
using TaskPattern;

namespace EFMatCountermanding
{
    public class EFMatCountermandingResponderConfig : GeneralTaskResponderConfig
    {
        public EFMatCongruencyTimingConfig timingConfig;
    }

    public class EFMatCountermandingResponder : EFMatCongruencyResponder
    {
        private EFMatCountermandingResponderConfig _config
        {
            get
            {
                return Config as EFMatCountermandingResponderConfig;
            }
        }

        protected override bool CanTimeout()
        {
            return true;
        }

        protected override float TimeoutDurationInSeconds()
        {
            if (_config == null) { return 15f; }
            return _config.timingConfig.responseTime;
        }

        protected override void OnTimeout()
        {
            (TaskView as EFMatCountermandingResponseView).HandleTimeout();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            var rv = sender as EFMatCountermandingResponseView;
            // Response time is -1 when the inherited no-response flag is set; otherwise it comes
            // from the response view.
            return new EFMatCountermandingResponderOutput()
            {
                startTime = _startTime,
                responseTime = _noResponseTimeout ? -1 : rv.GetResponseTime(),
                elapsedTime = _elapsedTime,
                timedOut = rv.IsTimeout()
            };
        }
    }

    public class EFMatCountermandingResponderOutput : EFMatCongruencyResponderOutput
    {
    }
}
