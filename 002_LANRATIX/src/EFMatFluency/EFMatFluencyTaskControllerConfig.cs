using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatFluency
{
    /// <summary>
    /// Carries the view elements and task config that EFMatFluencyTaskController passes to the task
    /// collection it builds.
    /// </summary>
    public class EFMatFluencyTaskControllerConfig : ITaskControllerConfig
    {
        public EFMatFluencyTaskControllerViewElements viewElements;
        public EFMatFluencyTaskConfig                 taskConfg;
    }
}
