/*
 * Turns the progress bar on for the comparison task view.
 */
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess;
    }
}
