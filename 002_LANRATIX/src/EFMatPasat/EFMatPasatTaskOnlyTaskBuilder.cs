/*
 * Runs the assessment block alone. It reads the "taskOnly" dataset, which exists only when the
 * data source's taskOnly flag is set, and returns null for every intro member.
 */
using TaskPattern;
using UnityEngine;
using EFMat;

namespace EFMatPasat {
	public class EFMatPasatTaskOnlyTaskBuilder : EFMatPasatAssessmentTaskBuilder {
        protected override EFMatPasatDataset UseDataset(EFMatPasatDataSource dataSource) {
            return dataSource.DatasetWithKey("taskOnly");
        }

        protected override ITaskActivity UseTaskIntro() {
            return null;
        }

        protected override ITaskActivityConfig UseTaskIntroConfig() {
            return null;
        }

        protected override ITaskView UseTaskIntroView() {
            return null;
        }

        protected override ITaskViewElements UseTaskIntroViewElements() {
            return null;
        }
    }
}
