/*
 * Supplies the time at which a stimulus was presented, as a double.
 */
namespace TaskPattern
{
    public interface ITaskStimulusTimesSource
    {
        double GetPresentationTime();
    }
}
