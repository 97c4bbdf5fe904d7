using Logging;
using TaskPattern;

namespace EFMatCongruency
{
///<summary>
/// Contains configuration for the EFMatCongruencyTaskController
///<summary>
public class EFMatCongruencyTaskControllerConfig: ITaskControllerConfig
{
    public EFMatCongruencyTaskControllerViewElements viewElements;
    /// <summary>
    /// Read by EFMatCongruencyTaskController.CreateTasks into EFMatCongruencyTasks.TaskConfg.
    /// </summary>
    public EFMatCongruencyTaskConfig taskConfg;
}
}
