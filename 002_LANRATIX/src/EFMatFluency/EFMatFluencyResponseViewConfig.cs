/*
 * Response view settings: timing, plus the item config passed to the button presenter.
 */
using ResponderCue;
using TaskPattern;

namespace EFMatFluency 
{
    public class EFMatFluencyResponseViewConfig : ITaskViewConfig 
    {
        public EFMatFluencyTimingConfig timingConfig;
        public EFMatFluencyItemConfig itemConfig;
    }
}
