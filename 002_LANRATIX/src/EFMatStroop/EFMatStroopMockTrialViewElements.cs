/*
 * Scene references the Stroop mock-trial view draws into: the stimulus slots and the sprite set.
 */
using EFMat;

namespace EFMatStroop
{
    public class EFMatStroopMockTrialViewElements : EFMatMockTrialViewElements
    {
        public EFMatStroopStimulusViewElements stimulusViewElements;
        public EFMatComparison.EFMatComparisonStimulusSet stimulusSet;
    }
}
