/*
 * Runs the Corsi distractor tasks interleaved with a simple Corsi task controller. When an
 * interleaving delegate is set, the start is deferred: DoBegin returns without running anything,
 * and the first ResumeTask starts the tasks. After each trial a resumable task is parked in
 * _pausedTask, and control goes back to the delegate, or the task resumes at once if there is no
 * delegate. Before each start or resume, the trial index and stimulus number are copied from the
 * other controller's current Corsi task, so SetOtherController must be called before ResumeTask.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using RALNOFEN.Audio;
using TaskPattern;
using EFMatCongruency;
using EFMatCorsi;

namespace EFMatCorsiDistractor
{
	public class EFMatCorsiDistractorController : EFMatCongruencyTaskController, EFMatCorsi.IInterleavedController, IPostTrialDelegate, EFMatCorsi.IResumableTaskController
	{
		/// <summary>
		/// Null when Tasks is not an EFMatCorsiDistractorTasks.
		/// </summary>
		protected EFMatCorsiDistractorTasks _tasks
		{
			get
			{
				return Tasks as EFMatCorsiDistractorTasks;
			}
		}

		public IInterleavedTaskControllerDelegate interleavedTaskControllerDelegate;

		/// <summary>
		/// Stays false until the tasks first run, so the first ResumeTask starts them instead of
		/// resuming a paused task.
		/// </summary>
		bool _hasStartedTasks = false;
		IResumableTask _pausedTask;
		ITaskController _otherTaskController;


		/// <summary>
		/// A task that is not an IResumableTask clears _pausedTask and leaves control where it is.
		/// </summary>
		public void TrialDidFinish(ITask task)
		{
			_pausedTask = (task as IResumableTask);
			if (_pausedTask == null)
			{
				return;
			}

			if (interleavedTaskControllerDelegate != null)
			{
				interleavedTaskControllerDelegate.ReleaseTaskControl(this);
			}
			else
			{
				ResumeTask();
			}
		}

		protected override bool IsTaskRunner()
		{
			return true;
		}

		protected override bool DoBegin()
		{
			_hasStartedTasks = false;
			if (interleavedTaskControllerDelegate != null)
			{
				return false;
			}

			_hasStartedTasks = true;
			if (IsTaskRunner())
			{
				StartRunTasks();
			}

			return false;
		}

		protected override void AllTasksDone()
		{
			Debug.Log(String.Format("[EFMatCorsiDistractorController] AllTasksDone\n"));
			TaskDone(null);
		}

		protected override void BuildTasks()
		{
			// Calls the subclasses' SequencePoint.BuildTasks
			base.BuildTasks();

			foreach (var task in Tasks.Tasks)
			{
				EFMatCorsiDistractorTask casted = task as EFMatCorsiDistractorTask;
				if (casted != null)
				{
					// Registers this controller as the post-trial delegate of each distractor
					// task; tasks of other types are left alone.
					casted.postTrialDelegate = this;
				}
			}
		}

		protected override EFMatCongruencyTasks CreateTasks()
		{
			EFMatCorsiDistractorTasks tasks = new EFMatCorsiDistractorTasks
			{
				TaskConfg = _config.taskConfg,
				ViewElements = _config.viewElements,
			};
			
			return tasks;
		}

		/// <summary>
		/// Logs a warning and returns when the other controller is unset or of another type,
		/// leaving the task's index and stimulus number unchanged.
		/// </summary>
		void UpdateTaskInfo(ITask task)
		{
			EFMatCorsi.EFMatSimpleCorsiTaskController casted = _otherTaskController as EFMatCorsi.EFMatSimpleCorsiTaskController;
			if (casted == null)
			{
				Debug.LogWarning("Unexpected other task controller type. Expected: EFMatSimpleCorsiTaskController\n");
				return;
			}
			EFMatCorsi.EFMatCorsiTask otherTask = (casted.CurrentTask as EFMatCorsi.EFMatCorsiTask);

			int trialIndex = otherTask.GetTrialIndex();
			int stimNum = otherTask.GetStimNum();

			EFMatCorsiDistractorTask dstrTask = task as EFMatCorsiDistractorTask;
			dstrTask.SetSimpleCorsiIndex(trialIndex);
			dstrTask.SetStimNum(stimNum);

			Debug.Log(String.Format("UpdateTaskInfo - otherTask: {0}, myTask: {1}\n", otherTask, dstrTask));
		}

		public void ResumeTask()
		{
			if (!_hasStartedTasks)
			{
				_hasStartedTasks = true;
				if (IsTaskRunner())
				{
					StartRunTasks();
				}
				UpdateTaskInfo(CurrentTask);
				return;
			}
			
			// The paused task is cleared before it resumes, so the next trial end stores a fresh
			// one.
			IResumableTask resumableTask = _pausedTask;
			_pausedTask = null;
			UpdateTaskInfo((ITask)resumableTask);
			resumableTask.ResumeTask();
		}

		protected override ITask NextTask(ITask currentTask)
		{
			return base.NextTask(currentTask);
		}


		// IInterleavedController
		public void OtherTaskFinished(ITask otherTask)
		{
			return;
		}

		public void SetOtherController(ITaskController otherController)
		{
			_otherTaskController = otherController;
		}


		// IInterleavedController
		public void SetOtherTask(ITask otherTask)
		{
		}
	}
}
