/*
 * Stroop view elements; they add no fields to the comparison view elements.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EFMatComparison;

namespace EFMatStroop
{
    [Serializable]
    public class EFMatStroopTaskViewElements : EFMatComparisonTaskViewElements
    {

    }
}
