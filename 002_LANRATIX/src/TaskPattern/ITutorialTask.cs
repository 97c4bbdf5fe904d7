/*
 * Empty marker interface tagging a task as a tutorial.
 */
namespace TaskPattern
{
    public interface ITutorialTask
    {
    }
}
