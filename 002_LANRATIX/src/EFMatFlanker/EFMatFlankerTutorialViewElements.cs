/*
 * Scene references for the flanker tutorial view: stimulus and response elements, and the stimulus
 * set whose first sprites the tutorial shows.
 */
using EFMat;
using ZENTANOR;

namespace EFMatFlanker
{
    public class EFMatFlankerTutorialViewElements : EFMatTutorialViewElements
    {
        public EFMatFlankerStimulusViewElements stimulusViewElements;
        public EFMatFlankerResponseViewElements responseViewElements;
        public EFMatCongruencyStimulusSet stimulusSet;
    }
}
