/*
 * Task type whose Configure runs the base configuration and then an empty data source step. Its
 * evaluate, feedback-properties and next-trial overrides each return null.
 */
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusTask : TaskPattern.GeneralTask
	{
		public override void Configure(TaskPattern.ITaskConfig config)
		{
			base.Configure(config);

			this.ConfigureDatasource();
		}

		private void ConfigureDatasource()
		{

		}

		protected override TaskPattern.ITaskTrialResult EvaluateTrial(TaskPattern.ITaskTrial trial, TaskPattern.ITaskTrialOutput trialOutput)
		{
			return null;
		}
		
		protected override TaskPattern.ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(TaskPattern.ITaskTrialFeedback trialFeedback, TaskPattern.ITaskTrialOutput trialOutput, TaskPattern.ITaskTrialResult trialResult)
		{
			return null;
		}

		protected override TaskPattern.ITaskTrial NextTrial(TaskPattern.ITaskTrial currentTrial, TaskPattern.ITaskAlgorithmValue algorithmValue)
		{
			return null;
		}
	}
}
