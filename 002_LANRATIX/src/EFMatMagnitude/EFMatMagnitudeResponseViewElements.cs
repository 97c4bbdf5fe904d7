/*
 * Response layout: two item buttons, indexed 0 for A and 1 for B, plus the outline images that
 * mark a pending choice.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeResponseViewElements :  EFMatComparisonResponseViewElements
    {


        public EFMatMagnitudeResponseItemViewElements responseA;
        public EFMatMagnitudeResponseItemViewElements responseB;

        public Image outlineA;
        public Image outlineB; 
    }
}
