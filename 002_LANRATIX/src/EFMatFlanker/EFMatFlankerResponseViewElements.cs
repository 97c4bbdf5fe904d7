/*
 * Scene references for the flanker response view: response A, wired to index 0, and response B,
 * wired to index 1.
 */
using EFMatCongruency;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFlanker
{
    public class EFMatFlankerResponseViewElements : EFMatCongruencyResponseViewElements
    {
        public EFMatFlankerResponseItemViewElements responseA;
        public EFMatFlankerResponseItemViewElements responseB;
    }
}
