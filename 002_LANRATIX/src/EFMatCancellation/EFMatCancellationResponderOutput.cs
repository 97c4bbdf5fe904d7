/*
 * Carries per-row response data on top of the general responder output: whether the row timed out,
 * the start and response times, the tapped indices in order, and each logged action. Both lists
 * start empty rather than null.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationResponderOutput : GeneralTaskResponderOutput
    {
        public bool timedOut;
        public double responseTime;
        public double responseStart;
        public List<int> responseSequence = new List<int>();
        public List<EFMatCancellationActionOutput> actionLog = new List<EFMatCancellationActionOutput>();
    }
}
