/*
 * Empty marker type for the scene references a view uses.
 */
namespace TaskPattern
{
    public interface ITaskViewElements
    {
    }
}
