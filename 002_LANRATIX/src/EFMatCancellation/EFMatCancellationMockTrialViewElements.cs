/*
 * Holds the scene references the cancellation mock trial view draws into: stimulus slots, response
 * items, the sprite set that targets and distractors come from, and two face sprites.
 */
using EFMat;
using UnityEngine;

namespace EFMatCancellation
{
    public class EFMatCancellationMockTrialViewElements : EFMatMockTrialViewElements
    {
        public EFMatCancellationStimulusViewElements stimulusViewElements;
        public EFMatCancellationResponseViewElements responseViewElements;
        public EFMatCancellationStimulusSet stimulusSet;
        public Sprite happyFace;
        public Sprite sadFace;
    }
}
