/*
 * Stroop task view config; it adds nothing to the comparison view config.
 */
using System;
using UnityEngine;
using EFMatComparison;

namespace EFMatStroop
{
    [Serializable]
    public class EFMatStroopTaskViewConfig : EFMatComparisonTaskViewConfig
    {

    }
}
