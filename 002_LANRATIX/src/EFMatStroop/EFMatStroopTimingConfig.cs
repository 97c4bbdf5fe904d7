/*
 * Stroop timing config type; it adds nothing to the comparison timing config.
 */
using UnityEngine;
using EFMatComparison;

namespace EFMatStroop
{
    [System.Serializable]
    public class EFMatStroopTimingConfig : EFMatComparisonTimingConfig
    {
    }
}
