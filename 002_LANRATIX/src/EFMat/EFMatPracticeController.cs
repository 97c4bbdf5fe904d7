/*
 * Runs a fixed chain of screens: a practice intro, then the practice task, then a remedial intro,
 * then a segue screen, after which the controller ends itself. DoBegin builds the view, presents
 * it and shows the practice intro. Each later step starts only when the view calls one of the
 * three Continue methods of the delegate interface, or when the practice task reports back through
 * PracticeTaskDone. ContinueFromRemedial moves straight to the segue screen, and no task runs
 * between the two. Every step calls into _view, so CreateViews must have run before any callback
 * arrives.
 */
using System;

using UnityEngine;


namespace EFMat
{
	#region CONTROLLER

	public class EFMatPracticeController : TaskPattern.GeneralTaskController , 
		IEFMatPracticeControllerViewDelegate
	{
		#region PROPERTIES
		private EFMatPracticeControllerView _view;
		private EFMatPracticeControllerConfig _config { get { return Config as EFMatPracticeControllerConfig ; } }
		#endregion


		#region LIFECYCLE
		protected override bool DoBegin ()
		{
			Debug.Log( "[EFMatPracticeController] DoBegin\n" );

			CreateViews();
			Present();

			BeginPractice();

			return false;
		}
		
		protected override bool DoEnd ()
		{
			_view.Dismiss( null );

			return false;
		}
		
		private void Present()
		{
			_view.Present( null );
		}
		
		private void BeginPractice()
		{
			PresentPracticeIntro();
		}
		
		private void PresentPracticeIntro()
		{
			_view.PresentPracticeIntro();
		}

		#endregion


		#region DELEGATE
		public void ContinueFromPractice()
		{
			StartPractice();
		}
		#endregion
		
		
		#region PRIVATE
		private void StartPractice()
		{
			// practiceTask must be set in the config. After the task begins, nothing else happens
			// until the task calls PracticeTaskDone.
			Debug.Log( String.Format( "[EFMatPracticeController] StartPractice - task: {0}\n", _config.practiceTask ) );

			_config.practiceTask.Begin( new Action<TaskPattern.ITask>( PracticeTaskDone ) );
		}
		
		private void PracticeTaskDone( TaskPattern.ITask task )
		{
			Debug.Log( "[EFMatPracticeController] PracticeTaskDone\n" );


			// The task instance passed back is ignored. Finishing the practice task always leads
			// to the remedial intro.
			BeginRemedial();
		}
		
		private void BeginRemedial()
		{
			PresentRemedialIntro();
		}
		
		private void PresentRemedialIntro()
		{
			_view.PresentRemedialIntro();
		}
		#endregion


		#region DELEGATE
		public void ContinueFromRemedial()
		{
			StartRemedial();
		}
		#endregion


		#region PRIVATE
		private void StartRemedial()
		{
			Debug.Log( "[EFMatPracticeController] StartRemedial\n" );

			PresentTaskSegue();
		}
		
		private void RemedialTaskDone( TaskPattern.ITask task )
		{
		}
		
		private void PresentTaskSegue()
		{
			_view.PresentSegue();
		}
		#endregion


		#region DELEGATE
		public void ContinueFromSegue()
		{
			// This is the last step. The segue's continue button ends the controller.
			Debug.Log( "[EFMatPracticeController] ContinueFromSegue\n" );

			End();
		}
		#endregion
		

		#region PRIVATE
		/// <summary>
		/// An existing view is kept if there is one. Its elements, a fresh empty view config and
		/// the delegate are applied again on every call, so a repeated DoBegin picks up the current
		/// config's viewElements.
		/// </summary>
		private void CreateViews()
		{
			if( _view == null )
			{
				_view = new EFMatPracticeControllerView();
			}

			_view.SetElements( _config.viewElements );
			_view.Configure( new EFMatPracticeControllerViewConfig() );
			_view.viewDelegate = this;
		}
		#endregion
	}

	#endregion


	#region CONFIG

	public class EFMatPracticeControllerConfig : TaskPattern.ITaskControllerConfig
	{
		public EFMatPracticeControllerViewElements viewElements;

		public TaskPattern.ITask practiceTask;
		public TaskPattern.ITask remedialTask;
	}

	#endregion
}
