using TaskPattern;

namespace EFMatComparison
{
    /// <summary>
    /// An implementation of a task trial for the Number Compare task
    /// </summary>
    public class EFMatComparisonTaskTrial : GeneralTaskTrial
    {
        
    }
}
