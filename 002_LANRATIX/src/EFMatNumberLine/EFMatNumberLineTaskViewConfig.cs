/*
 * View config flag that decides whether the task view adds a progress bar.
 */
using TaskPattern;

namespace EFMatNumberLine
{
    public class EFMatNumberLineTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess;
    }
}
