/*
 * Empty marker type for a result handed to an algorithm.
 */
namespace TaskPattern
{
    public interface ITaskAlgorithmResult
    {
    }
}
