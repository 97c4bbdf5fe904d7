/*
 * Waits for a single trial's response, with a timeout. It then packs the response view's answer
 * options, its selected answer and the timing into an output record. The timeout length comes from
 * the config's timing settings, or 15 seconds when there is no config.
 */
using UnityEngine;
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatResponder : GeneralTaskResponder
	{
        private EFMatPasatResponderConfig _config => Config as EFMatPasatResponderConfig;

        protected override bool CanTimeout()
        {
            return true;
        }

        protected override float TimeoutDurationInSeconds()
        {
            if (_config == null)
            {
                // The as-cast yields null when Config is absent or of another type, so the fixed
                // 15-second limit applies.
                return 15f;
            }

            return _config.timingConfig.ResponseTime;
        }

        protected override void OnTimeout()
        {

            Debug.Log("[EFMatPasatResponder] OnTimeout\n");
        }

        protected override void DoFinishBegin()
        {
            base.DoFinishBegin();

            (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            var view = sender as EFMatPasatResponseView;

			// reactionTime is the current Epoch.Time minus the start time: a start of 100.0 read
			// at 101.5 gives 1.5, in Epoch.Time's units.
			return new EFMatPasatResponderOutput {
				startTime = _startTime,
                answerOptions = view.GetAnswerOptions(),
                selectedAnswer = view.GetSelectedAnswer(),
                elapsedTime = _elapsedTime,
                timedOut = _noResponseTimeout,
                responseTime = Epoch.Time,
                reactionTime = Epoch.Time - _startTime,
			};
		}
	}
}
