/*
 * Shows a tutorial intro screen and ends as soon as the view reports that the user continued.
 * DoBegin creates a new view on every run, presents it together with its intro subview, and waits.
 * StartTutorial, called by the view, ends the controller, and DoEnd dismisses the view.
 */
using UnityEngine;


namespace EFMat
{
	#region CONTROLLER

	public class EFMatTutorialController : TaskPattern.GeneralTaskController,
	IEFMatTutorialControllerViewDelegate
	{
		#region PROPERTIES
		private EFMatTutorialControllerView _view;
		private EFMatTutorialControllerConfig _config { get { return Config as EFMatTutorialControllerConfig ; } }
		#endregion


		#region LIFECYCLE
		protected override bool DoBegin ()
		{
			CreateView();
			Present();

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
			// PresentTutorialIntro uses _tutorialInfoView, which only CreateSubviews assigns, and
			// CreateSubviews runs from PreparePresent. Here it is called right after Present.
			_view.PresentTutorialIntro();
		}
		#endregion


		#region PRIVATE
		private void CreateView()
		{
			// A new view is built on every call, unlike in the practice controller, which reuses
			// its view.
			_view = new EFMatTutorialControllerView();

			_view.SetElements( _config.viewElements );
			_view.viewDelegate = this;
		}
		#endregion


		#region DELEGATE
		public void StartTutorial()
		{
			End();
		}
		#endregion
	}

	#endregion


	#region CONFIG

	public class EFMatTutorialControllerConfig : TaskPattern.ITaskControllerConfig
	{
		public EFMatTutorialControllerViewElements viewElements;
		public TaskPattern.ITask tutorialTask;
	}

	#endregion
}
