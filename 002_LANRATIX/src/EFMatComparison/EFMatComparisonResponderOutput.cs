/*
 * Adds the tap timestamp and the timeout flag to the general responder output.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonResponderOutput : GeneralTaskResponderOutput
    {
        public double responseTime;
        public bool timedOut;
    }
}
