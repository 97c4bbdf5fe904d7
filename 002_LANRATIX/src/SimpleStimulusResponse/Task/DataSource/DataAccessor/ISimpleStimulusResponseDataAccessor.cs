/*
 * Marker interface that the task-level and version-level data accessors share.
 */
namespace SimpleStimulusResponse.Task.DataSource.DataAccessor
{
    public interface ISimpleStimulusResponseDataAccessor
    {
    }
}
