/*
 * Empty marker interface, with no members, for JSON interpreters.
 */
namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation
{
    public interface ISimpleStimulusResponseJsonInterpreter
    {
    }
}
