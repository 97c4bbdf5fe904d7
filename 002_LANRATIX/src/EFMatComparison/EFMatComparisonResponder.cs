/*
 * Ends a comparison response after a 3-second timeout. It packs the timing into an
 * EFMatComparisonResponderOutput, reading the tap time from the response view that sent it.
 */
using RALNOFEN.Utility;
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonResponder : GeneralTaskResponder
    {
        protected override bool CanTimeout()
        {
            return true;
        }

        protected override float TimeoutDurationInSeconds()
        {
            return 3;
        }

        protected override void OnTimeout()
        {
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            // If sender is not an EFMatComparisonResponseView, the cast gives null and the
            // GetResponseTime call below throws a NullReferenceException.
            EFMatComparisonResponseView responseView = sender as EFMatComparisonResponseView;

            return new EFMatComparisonResponderOutput
            {
                startTime = _startTime,
                elapsedTime = _elapsedTime,
                responseTime = responseView.GetResponseTime(),
                timedOut = _noResponseTimeout
            };
        }
    }
}
