/*
 * One callback told the ID of the task that is done.
 */
namespace EFMat
{
    public interface IEFMatRouterDelegate
    {
        void RouterTaskDone(string taskID);
    }
}
