/*
 * Empty marker type for what a trial outputs.
 */
namespace TaskPattern
{
    public interface ITaskTrialOutput
    {
    }
}
