/*
 * Single-stage builder that takes the assessment setup with the "taskOnly" dataset and returns
 * null from all four intro hooks.
 */
namespace EFMatNumberLine
{
	using EFMat;
	using TaskPattern;

	public class EFMatNumberLineTaskOnlyTaskBuilder : EFMatNumberLineAssessmentTaskBuilder
	{
		protected override EFMatNumberLineDataset UseDataset(EFMatNumberLineDataSource dataSource)
		{
			return dataSource.DatasetWithKey("taskOnly");
		}

		protected override GeneralTask UseTask()
		{
			return new EFMatNumberLineTask();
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
