/*
 * Tutorial stimulus view that adds nothing to GeneralTaskView.
 */
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyTutorialStimulusView : GeneralTaskView 
    {
        
    }
}
