/*
 * Responder configuration that carries the timing config the flanker responder reads its timeout
 * from.
 */
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerResponderConfig : GeneralTaskResponderConfig
    {
        public EFMatCongruencyTimingConfig timingConfig;
    }
}
