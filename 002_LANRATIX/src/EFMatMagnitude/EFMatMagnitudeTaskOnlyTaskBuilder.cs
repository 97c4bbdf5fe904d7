/*
 * Builds the magnitude task alone, with no intro. The assessment setup runs against the "taskOnly"
 * dataset, and every intro hook returns null. EFMatMagnitudeTasks uses it instead of the full
 * phase sequence when taskOnly is set.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMat;
using TaskPattern;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeTaskOnlyTaskBuilder : EFMatMagnitudeAssessmentTaskBuilder
    {
        protected override EFMatComparisonDataset UseDataset(EFMatComparisonDataSource dataSource)
        {
            return dataSource.DatasetWithKey("taskOnly");
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatMagnitudeTask();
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
