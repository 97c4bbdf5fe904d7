/*
 * Turns the Stroop task config into an ordered list of phase tasks. BuildTasks first creates one
 * data source, then runs a builder for each enabled phase in the order splash, tutorial, practice,
 * remedial, assessment. When taskOnly is set, it runs a single task-only builder instead. Every
 * builder receives the same data source and view elements, its own result of ShallowCloneConfig
 * and a null BuilderConfig, and each built task is appended to Tasks in call order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatStroop {
	public class EFMatStroopTasks : EFMatComparison.EFMatComparisonTasks {

		override public void BuildTasks()
		{
			// TaskConfig must be an EFMatStroopTaskConfig; otherwise the as cast yields null and
			// the flag reads below throw.
			EFMatStroopTaskConfig conf = TaskConfig as EFMatStroopTaskConfig;
			_tasks = new List<TaskPattern.ITask> ();

			// This must run before any Build method, since each one copies DataSource into its
			// builder.
			CreateDataSource ();

			// Task-only mode skips every other phase, the splash included.
			if (conf.taskOnly) {
				BuildTaskOnly ();
			} else {
				BuildSplash ();

				if (conf.enableTutorial) {
					BuildTutorial ();
				}

				if (conf.enablePractice) {
					BuildPractice ();

					// Remedial is nested under practice, so enableRemedial with enablePractice
					// false adds no remedial task. Example: practice on, remedial on and tutorial
					// off give splash, practice, remedial, assessment.
					if (conf.enableRemedial) {
						BuildRemedial ();
					}
				}

				// Outside task-only mode the assessment is always added, and always last.
				BuildAssessment ();
			}
		}

		private void BuildTaskOnly() {
			EFMatStroopTaskOnlyTaskBuilder builder = new EFMatStroopTaskOnlyTaskBuilder ();
			builder.DataSource = DataSource;
			// Each builder gets its config through ShallowCloneConfig rather than the shared
			// TaskConfig itself, since builders assign fields such as dataSource, dataset and
			// stimulusSet on it.
			builder.TaskConfig = ShallowCloneConfig (TaskConfig);
			builder.ViewElements = ViewElements;
			builder.BuilderConfig = null;
			Tasks.Add(builder.BuildTask());
		}

		private void BuildSplash() {
			EFMatStroopSplashTaskBuilder builder = new EFMatStroopSplashTaskBuilder ();
			builder.DataSource = DataSource;
			builder.TaskConfig = ShallowCloneConfig (TaskConfig);
			builder.ViewElements = ViewElements;
			builder.BuilderConfig = null;
			Tasks.Add(builder.BuildTask());
		}

		private void BuildTutorial() {
			EFMatStroopTutorialTaskBuilder builder = new EFMatStroopTutorialTaskBuilder ();
			builder.DataSource = DataSource;
			builder.TaskConfig = ShallowCloneConfig (TaskConfig);
			builder.ViewElements = ViewElements;
			builder.BuilderConfig = null;
			Tasks.Add(builder.BuildTask());
		}

		private void BuildPractice() {
			EFMatStroopPracticeTaskBuilder builder = new EFMatStroopPracticeTaskBuilder ();
			builder.DataSource = DataSource;
			builder.TaskConfig = ShallowCloneConfig (TaskConfig);
			builder.ViewElements = ViewElements;
			builder.BuilderConfig = null;
			Tasks.Add(builder.BuildTask());
		}

		private void BuildRemedial() {
			EFMatStroopRemedialTaskBuilder builder = new EFMatStroopRemedialTaskBuilder ();
			builder.DataSource = DataSource;
			builder.TaskConfig = ShallowCloneConfig (TaskConfig);
			builder.ViewElements = ViewElements;
			builder.BuilderConfig = null;
			Tasks.Add(builder.BuildTask());
		}

		private void BuildAssessment() {
			EFMatStroopAssessmentTaskBuilder builder = new EFMatStroopAssessmentTaskBuilder ();
			builder.DataSource = DataSource;
			builder.TaskConfig = ShallowCloneConfig (TaskConfig);
			builder.ViewElements = ViewElements;
			builder.BuilderConfig = null;
			Tasks.Add(builder.BuildTask());
		}

		override protected void CreateDataSource() {
			// Same cast precondition as BuildTasks: TaskConfig must be an EFMatStroopTaskConfig.
			EFMatStroopTaskConfig conf = TaskConfig as EFMatStroopTaskConfig;

			EFMatStroopDataSource ds = new EFMatStroopDataSource ();
			EFMatStroopDataSourceConfig dsConf = new EFMatStroopDataSourceConfig ();
			dsConf.taskOnly = conf.taskOnly;
			dsConf.enableTutorial = conf.enableTutorial;
			dsConf.enablePractice = conf.enablePractice;
			dsConf.enableRemedial = conf.enableRemedial;
			// Stimulus sets come from the view elements, while the phase flags and generation
			// settings are copied from the task config field by field.
			dsConf.stimulusSets = ViewElements.stimulusSets;

			dsConf.stimType = conf.stimType;
			dsConf.numberOfTrialsPerCondition = conf.numberOfTrialsPerCondition;
			dsConf.numberOfStimulusSizes = conf.numberOfStimulusSizes;
			dsConf.min = conf.min;
			dsConf.max = conf.max;
			dsConf.minDiff = conf.minDiff;

			// Configure runs before the source is published on DataSource, so builders only ever
			// see a configured source.
			ds.Configure (dsConf);
			DataSource = ds;
		}
	}
}
