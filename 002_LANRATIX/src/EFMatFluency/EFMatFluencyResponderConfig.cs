/*
 * Responder settings that add the fluency timing config, whose ResponseTime sets the timeout
 * length.
 */
using TaskPattern;

namespace EFMatFluency 
{
    public class EFMatFluencyResponderConfig : GeneralTaskResponderConfig 
    {
        public EFMatFluencyTimingConfig timingConfig;
    }
}
