/*
 * Builds the distractor task list. It resets the list, then creates and configures the data
 * source, then builds one assessment task from a shallow clone of the task config and records that
 * task as AssessmentTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using RALNOFEN.App;
using RALNOFEN.Sequencing;
using TaskPattern;
using EFMatCongruency;
using RALNOFEN.ExceptionHandling;
using RALNOFEN.Audio;

using Random = UnityEngine.Random;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// Acts as a task provider and data source to build the distractor tasks.
	/// </summary>
	public class EFMatCorsiDistractorTasks : EFMatCongruency.EFMatCongruencyTasks
	{
		/// <summary>
		/// Builds the necessary tasks.
		/// </summary>
		public override void BuildTasks()
		{
			_tasks = new List<ITask>();

			// Must come before BuildAssessment, which hands DataSource to the builder.
			CreateDataSource();


			// Create the assessment task.
			BuildAssessment();
		}

		private void BuildAssessment()
		{
			this.Tasks.Add(new EFMatCorsiDistractorAssessmentTaskBuilder
			{
				DataSource = this.DataSource,
				TaskConfig = this.ShallowCloneConfig(TaskConfg),
				ViewElements = this.ViewElements,
				BuilderConfig = null
			}
			.BuildTask());
			// AssessmentTask is null if the built task is not an EFMatCorsiDistractorTask.
			AssessmentTask = LastTask();
		}

		private EFMatCorsiDistractorTask LastTask()
		{
			return Tasks.Last() as EFMatCorsiDistractorTask;
		}

		protected override void CreateDataSource()
		{
			EFMatCorsiDistractorDataSource dataSource = new EFMatCorsiDistractorDataSource();

			EFMatCorsiDistractorTimingConfig timingConfig = (TaskConfg as EFMatCorsiDistractorTaskConfig).TimingConfig as EFMatCorsiDistractorTimingConfig;

			// The balance counts are fixed here at three per image set and three per side; they
			// are not read from the task config.
			dataSource.Configure(new EFMatCorsiDistractorDataSourceConfig
			{
				stimulusSets = ViewElements.stimulusSets,
				DatasetConfig = new EFMatCorsiDistractorDatasetConfig
				{
					StimABalance = 3,
					StimBBalance = 3,
					LeftBalance = 3,
					RightBalance = 3,
				}
			});
			DataSource = dataSource;
		}
	}
}
