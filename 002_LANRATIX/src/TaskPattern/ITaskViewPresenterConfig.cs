/*
 * Empty marker type for a presenter's configuration.
 */
namespace TaskPattern
{
    public interface ITaskViewPresenterConfig
    {
    }
}
