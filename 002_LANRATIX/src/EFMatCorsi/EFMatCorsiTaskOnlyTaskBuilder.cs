/*
 * Reuses the assessment task builder but draws trials from the "taskOnly" dataset, which exists
 * only when the data source is configured as taskOnly. It returns null for the task intro activity
 * and for its config, view and view elements.
 */
using EFMat;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskOnlyTaskBuilder: EFMatCorsiAssessmentTaskBuilder
    {
        protected override EFMatCorsiDataset UseDataset(EFMatCorsiDataSource dataSource)
        {
            return dataSource.DatasetWithKey("taskOnly");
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
