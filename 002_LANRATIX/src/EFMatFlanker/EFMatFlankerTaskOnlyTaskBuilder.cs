/*
 * Builds the single stage used in task-only mode: the assessment setup run on the "taskOnly"
 * dataset with a plain Flanker task. Every intro hook returns null, so the stage has no intro
 * activity, config, view or view elements.
 */
using EFMat;
using TaskPattern;

namespace EFMatFlanker
{
    public class EFMatFlankerTaskOnlyTaskBuilder : EFMatFlankerAssessmentTaskBuilder
    {

        protected override EFMatCongruency.EFMatCongruencyDataset UseDataset(EFMatCongruency.EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("taskOnly");
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatFlankerTask();
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return null;
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return null;
        }

        protected override ITaskView UseTaskIntroView()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return null;
        }
    }
}
