/*
 * Comparison-specific type for the general response view elements.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;

namespace EFMatComparison
{
    public class EFMatComparisonResponseViewElements : GeneralTaskResponseViewElements
    {
    }
}
