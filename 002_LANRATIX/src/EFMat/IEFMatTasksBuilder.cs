/*
 * BuildTasks fills the task list that Tasks and Count then expose.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMat
{
    public interface IEFMatTasksBuilder
    {
        List<ITask> Tasks { get; }
        int Count { get; }

        void BuildTasks();
    }
}
