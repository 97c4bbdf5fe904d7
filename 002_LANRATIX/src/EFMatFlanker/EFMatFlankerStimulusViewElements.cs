/*
 * Scene references for the flanker stimulus view: five image slots (the target, two distractors
 * labelled A and two labelled B) and the transform that is moved to jitter the display.
 */
using EFMatCongruency;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusViewElements : EFMatCongruencyStimulusViewElements
    {
        public EFMatFlankerStimulusItemViewElements distractorA1;
        public EFMatFlankerStimulusItemViewElements distractorA2;
        public EFMatFlankerStimulusItemViewElements target;
        public EFMatFlankerStimulusItemViewElements distractorB1;
        public EFMatFlankerStimulusItemViewElements distractorB2;

        public Transform jitterObject;
    }
}
