/*
 * Responder settings that add the timing block from which the response timeout is read.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatPasat
{
	public class EFMatPasatResponderConfig: GeneralTaskResponderConfig
    {
        public EFMatPasatTimingConfig timingConfig;
    }
}
