/*
 * Plays a list of tasks one after another through callbacks. Run clears state and starts the first
 * task. Each task's Begin receives RunTaskDone, which picks the next task and begins it. When no
 * next task exists, the stored completion callback is invoked and then cleared. A remedial task
 * that directly follows the finished task is skipped.
 */
using System;
using System.Collections.Generic;

namespace TaskPattern
{
    public class GeneralTaskRunner
    {
        public List<ITask> Tasks { get; set; }

        public ITask CurrentTask { get { return _currentTask; } }
        protected ITask _currentTask;
        protected ITask _nextTask;

        protected Action _runTasksDone;

        public void Run(Action runTasksDone)
        {
            _runTasksDone = runTasksDone;

            _nextTask = null;
            _currentTask = null;

            RunNextTask(null);
        }

        protected void AllTasksDone()
        {
            // The callback is cleared before it is invoked, so a repeated AllTasksDone call does
            // nothing.
            Action runTasksDone = _runTasksDone;
            _runTasksDone = null;
            runTasksDone?.Invoke();
        }

        protected bool IsRunTasksDone()
        {
            return _nextTask == null;
        }

        protected void RunNextTask(ITask currentTask)
        {
            _nextTask = NextTask(currentTask);

            if(IsRunTasksDone())
            {
                AllTasksDone();
                return;
            }

            _currentTask = _nextTask;
            RunTask(_currentTask);
        }

        protected virtual void RunTask(ITask task)
        {
            // The next task starts only when this task invokes the callback it was given.
            task.Begin(RunTaskDone);
        }

        protected void RunTaskDone(ITask task)
        {
            RunNextTask(task);
        }

        protected virtual ITask NextTask(ITask currentTask)
        {
            if(currentTask == null)
            {
                // A null current task means the run is starting, so it goes to index 0. An empty
                // list returns null and ends the run at once.
                return TaskAtIndex(0);
            }
                
            ITask nextTask = NextTaskInList(currentTask);
            // FailedPractice always returns false, so the remedial check on the next line decides.
            // With the tasks [practice, remedial, assessment], practice is followed by assessment.
            if(FailedPractice(currentTask)) return nextTask;
            if(nextTask is IRemedialTask) return NextTaskInList(nextTask);
            return nextTask;
        }

        protected bool FailedPractice(ITask currentTask)
        {
            return false;
        }

        protected ITask NextTaskInList(ITask task)
        {
            if(task == null)
            {
                return TaskAtIndex(0);
            }

            int currentIndex = IndexOfTask(task);
            // A task that is not in the list returns null, which ends the run.
            if(currentIndex < 0)
            {
                return null;
            }

            int nextIndex = currentIndex + 1;
            return TaskAtIndex(nextIndex);
        }

        protected int IndexOfTask(ITask task)
        {
            if(Tasks.Count < 1)
            {
                return -1;
            }

            return Tasks.IndexOf(task);
        }

        protected ITask TaskAtIndex(int index)
        {
            if(Tasks.Count < 1)
            {
                return null;
            }

            // An index past the end returns null, which signals that the run is done.
            if(index < 0 || index >= Tasks.Count)
            {
                return null;
            }

            return Tasks[index];
        }

    }
}
