/*
 * Carries the timing settings whose responseTime sets the responder's timeout.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponderConfig : GeneralTaskResponderConfig
    {
        public EFMatCorsiDistractorTimingConfig timingConfig;
    }
}
