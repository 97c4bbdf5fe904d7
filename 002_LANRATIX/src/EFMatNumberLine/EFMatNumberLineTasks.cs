/*
 * Assembles the ordered list of number line stages from one task config. BuildTasks resets the
 * list and creates a data source from the stage flags and number set label. It then builds either
 * one task-only stage, or the sequence of splash, optional tutorial, optional practice, remedial
 * only inside practice, and assessment. Each stage builder shares the data source and view
 * elements and gets a config from ShallowCloneConfig. The practice, remedial and assessment tasks
 * are also kept in their own properties. TaskConfig must be set before BuildTasks, and DataSource
 * is replaced on every build.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EFMatNumberLine
{
	using EFMat;
	using TaskPattern;

	/*
	 * All Tasks which combine to be a complete Task with Tutorial, Practice and Assessment
	 */
	public class EFMatNumberLineTasks : IEFMatTasksBuilder
	{
        public EFMatNumberLineTaskConfig TaskConfig { get; set; }
        public EFMatNumberLineTaskControllerViewElements ViewElements { protected get; set; }

        public EFMatNumberLineTask PracticeTask { get; private set; }
        public EFMatNumberLineTask RemedialTask { get; private set; }
        public EFMatNumberLineTask AssessmentTask { get; private set; }

        public List<ITask> Tasks { get { return this._tasks; } }
        /// <summary>
        /// Count reports 0 before BuildTasks has created the list, while Tasks is still null at
        /// that point.
        /// </summary>
        public int Count
        {
            get
            {
                if (this._tasks != null)
                {
                    return this._tasks.Count;
                }

                return 0;
            }
        }

        public EFMatNumberLineDataSource DataSource { get; set; }

        private List<ITask> _tasks;

		public void BuildTasks()
		{
			this._tasks = new List<ITask>();
			
			// The data source must exist before any builder runs, because each builder is handed
			// this.DataSource.
			this.CreateDataSource();

			if (this.TaskConfig.taskOnly)
			{
				this.BuildTaskOnly();
				// Returning here skips the splash and every other stage.
				return;
			}
			
			this.BuildSplash();
			
			if (this.TaskConfig.enableTutorial)
			{
				this.BuildTutorial();
			}

			if (this.TaskConfig.enablePractice)
			{
				this.BuildPractice();

				// This check is nested, so a remedial stage follows practice only; enableRemedial
				// alone builds nothing.
				if (this.TaskConfig.enableRemedial)
				{
					this.BuildRemedial();
				}
			}
			
			this.BuildAssessment();
		}

		private void BuildTaskOnly()
		{
			var taskOnlyTaskBuilder = new EFMatNumberLineTaskOnlyTaskBuilder
			{
				DataSource = this.DataSource,
				TaskConfig = this.ShallowCloneConfig(this.TaskConfig),
				ViewElements = this.ViewElements,
				
				BuilderConfig = null
			};
			
			this.Tasks.Add(taskOnlyTaskBuilder.BuildTask());
		}

		private void BuildSplash()
		{
			var splashTaskBuilder = new EFMatNumberLineSplashTaskBuilder
			{
				DataSource = this.DataSource,
				TaskConfig = this.ShallowCloneConfig(this.TaskConfig),
				ViewElements = this.ViewElements,
				
				BuilderConfig = null
			};
			
			this.Tasks.Add(splashTaskBuilder.BuildTask());
		}

		private void BuildTutorial()
		{
			var tutorialTaskBuilder = new EFMatNumberLineTutorialTaskBuilder
			{
				DataSource = this.DataSource,
				TaskConfig = this.ShallowCloneConfig(this.TaskConfig),
				ViewElements = this.ViewElements,
				
				BuilderConfig = null
			};
			
			this.Tasks.Add(tutorialTaskBuilder.BuildTask());
		}

		private void BuildPractice()
		{
			var practiceTaskBuilder = new EFMatNumberLinePracticeTaskBuilder
			{
				DataSource = this.DataSource,
				TaskConfig = this.ShallowCloneConfig(this.TaskConfig),
				ViewElements = this.ViewElements,
				
				BuilderConfig = null
			};
			
			this.Tasks.Add(practiceTaskBuilder.BuildTask());
			this.PracticeTask = this.LastTask();
		}

		private void BuildRemedial()
		{
			var remedialTaskBuilder = new EFMatNumberLineRemedialTaskBuilder
			{
				DataSource = this.DataSource,
				TaskConfig = this.ShallowCloneConfig(this.TaskConfig),
				ViewElements = this.ViewElements,

				BuilderConfig = null
			};

			this.Tasks.Add(remedialTaskBuilder.BuildTask());
			this.RemedialTask = this.LastTask();
		}
		
		private void BuildAssessment()
		{
			var assessmentTaskBuilder = new EFMatNumberLineAssessmentTaskBuilder
			{
				DataSource = this.DataSource,
				TaskConfig = this.ShallowCloneConfig(this.TaskConfig),
				ViewElements = this.ViewElements,
				
				BuilderConfig = null
			};
			
			this.Tasks.Add(assessmentTaskBuilder.BuildTask());
			this.AssessmentTask = this.LastTask();
		}
		
		private EFMatNumberLineTask LastTask()
		{
			// Reads the task just appended. The as-cast gives null if that task is not an
			// EFMatNumberLineTask, and Last throws on an empty list.
			return this.Tasks.Last() as EFMatNumberLineTask;
		}

		protected virtual void CreateDataSource()
		{
			var dataSource = new EFMatNumberLineDataSource();
			
			// The data source is configured with the same flags and label that BuildTasks uses to
			// pick stages.
			dataSource.Configure(new EFMatNumberLineDataSourceConfig
			{
				taskOnly = this.TaskConfig.taskOnly,
				enableTutorial = this.TaskConfig.enableTutorial,
				enablePractice = this.TaskConfig.enablePractice,
				enableRemedial = this.TaskConfig.enableRemedial,
				numberSetLabel = this.TaskConfig.numberSetLabel
			});
			
			this.DataSource = dataSource;
		}

		protected virtual EFMatNumberLineTaskConfig ShallowCloneConfig(EFMatNumberLineTaskConfig taskConfg)
		{
			return EFMatCloneUtil.ShallowClone(taskConfg);
		}
	}
}
