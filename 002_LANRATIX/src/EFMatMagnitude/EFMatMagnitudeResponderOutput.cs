/*
 * Responder output that adds the tapped side: 0 for A, 1 for B, -1 after a timeout.
 */
using UnityEngine;
using TaskPattern;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeResponderOutput : EFMatComparisonResponderOutput
    {
        public int tappedIndex;
    }
}
