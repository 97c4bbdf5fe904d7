/*
 * Declares no members, so any type can implement it without adding code.
 */
namespace EFMatComparison
{
    public interface IEFMatComparisonStimulusSetItem
    {
    }
}
