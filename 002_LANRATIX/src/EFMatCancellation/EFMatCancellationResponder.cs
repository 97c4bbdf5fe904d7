/*
 * Builds the cancellation responder's output from its response view and handles row timeouts.
 * Timeouts are turned on by the config flag and last timePerRow seconds from the timing config;
 * when one fires, the response view handles it. ConstructOutput copies timing, the tap sequence
 * and the view's action log. When the inherited _noResponseTimeout flag is set, it also appends a
 * TimeOut action.
 */
using System.Linq;
using TaskPattern;
using UnityEngine;

namespace EFMatCancellation
{
    public class EFMatCancellationResponder : GeneralTaskResponder
    {
        private EFMatCancellationResponderConfig _config => Config as EFMatCancellationResponderConfig;
        private EFMatCancellationTimingConfig _timingConfig => _config.timingConfig as EFMatCancellationTimingConfig;
        private bool timedout = false;

        override protected bool CanTimeout()
        {
            return _config.canTimeout;
        }

        override protected float TimeoutDurationInSeconds()
        {
            // The timing config must be an EFMatCancellationTimingConfig, or this read throws.
            return _timingConfig.timePerRow;
        }

        override protected void OnTimeout()
        {
            (TaskView as EFMatCancellationResponseView).HandleTimeout();
        }

        override protected ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            // The sender must be an EFMatCancellationResponseView; with any other view the cast
            // gives null and the first view call throws.
            var ecrView = sender as EFMatCancellationResponseView;
            
            var output = new EFMatCancellationResponderOutput();

            // ----- inherited outputs --------
            output.startTime = _startTime;
            output.elapsedTime = _elapsedTime;
            // The timeout flag is read from the view rather than from the responder's own state.
            output.timedOut = ecrView.IsTimeout();
            // Stamped with the current epoch time, taken when the output is constructed.
            output.responseTime = RALNOFEN.Utility.Epoch.Time;
            output.responseStart = ecrView.ResponseStartTime();
            output.responseSequence = ecrView.ResponseSequence;
            output.actionLog = ecrView.GetActionLogList();

            // ----- last expected action "timeout" -------
            if (_noResponseTimeout)
            {
                var actionLog = ecrView.GetActionLogList();
                // The gap is measured from the last logged action, or from the row start when
                // nothing was logged; a last action at 100.0 and a current time of 104.5 give 4.5.
                var timeSinceLastSelectionOrRowStart = 0.0;
                if (actionLog.Count > 0) {
                    timeSinceLastSelectionOrRowStart = RALNOFEN.Utility.Epoch.Time - actionLog.Last().timeOfAction;
                } else
                {
                    timeSinceLastSelectionOrRowStart = RALNOFEN.Utility.Epoch.Time - ecrView.ResponseStartTime();
                }

                // A position and stim of -1 mark that no stimulus was involved in this action.
                EFMatCancellationActionOutput actionOutput = new EFMatCancellationActionOutput()
                {
                    action = EFMatCancellationActionOutput.ActionCode.TimeOut,
                    characterPosition = -1,
                    selectedStim = -1,
                    itemsProcessedSinceLastAction = 0,
                    timeSinceLastSelectionOrRowStart = timeSinceLastSelectionOrRowStart,
                    selectionIsTarget = false,
                    timeOfAction = RALNOFEN.Utility.Epoch.Time
                };
                output.actionLog.Add(actionOutput);
            }

            return output;
         }

    }

}
