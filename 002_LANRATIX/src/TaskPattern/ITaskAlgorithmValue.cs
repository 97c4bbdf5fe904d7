/*
 * Empty marker type for a value an algorithm hands out.
 */
namespace TaskPattern
{
    public interface ITaskAlgorithmValue
    {
    }
}
