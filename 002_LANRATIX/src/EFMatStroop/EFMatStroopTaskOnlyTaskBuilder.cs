/*
 * Reuses the assessment builder for a run with no intro. It picks the "taskOnly" dataset, runs
 * EFMatStroopTask, and returns null for each intro piece.
 */
using EFMatComparison;
using Newtonsoft.Json;
using TaskPattern;
using UnityEngine;

namespace EFMatStroop
{
    public class EFMatStroopTaskOnlyTaskBuilder : EFMatStroopAssessmentTaskBuilder
    {
        protected override EFMatComparisonDataset UseDataset(EFMatComparisonDataSource dataSource)
        {
            // Selects by string key, so this literal must match the dataset name in the data
            // source.
            return dataSource.DatasetWithKey("taskOnly");
        }
        
        protected override GeneralTask UseTask()
        {
            return new EFMatStroopTask();
        }
        
        /// <summary>
        /// This null and the three below replace the assessment builder's intro activity, config,
        /// view and view elements, leaving no intro.
        /// </summary>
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
