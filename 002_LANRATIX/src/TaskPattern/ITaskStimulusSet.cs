/*
 * Stimulus set identified by a settable string ID property.
 */
namespace TaskPattern
{
    public interface ITaskStimulusSet
    {
        string ID { get; set; }
    }
}
