/*
 * Empty marker interface for the results of task config interpretation.
 */
namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation
{
    public interface ISimpleStimulusResponseTaskConfigJsonInterpreterResult
    {
    }
}
