/*
 * Empty stimulus builder type with no members of its own.
 */
namespace TaskPattern
{
    public class GeneralTaskStimulusBuilder : ITaskStimulusBuilder
    {
    }
}
