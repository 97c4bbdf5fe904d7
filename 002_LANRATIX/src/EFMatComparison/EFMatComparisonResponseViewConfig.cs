/*
 * Tells the response view whether to show its submit button.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonResponseViewConfig : ITaskViewConfig
    {
        public bool useSubmit;
    }
}
