/*
 * Contract for a whole task. Its parts are set as properties: presenter, item configurator,
 * algorithm, trial, loggers, accumulator, and intro and outro activities. The task is then driven
 * by Configure, Begin with a done callback and End, and TaskOutput returns the result.
 */
using System;

namespace TaskPattern
{
    public interface ITask
    {
        ITaskConfig Config { get; }
        ITaskViewPresenter TaskViewPresenter { get; set; }
        ITaskItemConfigurator ItemConfigurator { get; set; }
        ITaskAlgorithm Algorithm { get; set; }
        ITaskTrial Trial { get; set; }
        ITaskTrialLogger TrialLogger { get; set; }
        ITaskSummaryLogger TaskSummaryLogger { get; set; }
        ITaskAccumulator TaskAccumulator { get; set; }
        ITaskActivity IntroActivity { get; set; }
        ITaskActivity OutroActivity { get; set; }

        void Configure(ITaskConfig config);

        void Begin(Action<ITask> taskDone);

        void End();

        ITaskOutput TaskOutput();
    }
}
