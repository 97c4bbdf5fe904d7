/*
 * Empty marker interface for trial evaluators.
 */
namespace TaskPattern
{
    public interface ITrialEvaluator
    {
    }
}
