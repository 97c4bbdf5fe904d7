/*
 * The tutorial controller's view. It shows the outer container, turns on the props container and
 * its ufo object, and holds one EFMatSectionInfoView intro subview. That subview is created in
 * PreparePresent with TutorialContinue as its continue action, which hands control to the
 * delegate's StartTutorial. When dismissed, the view closes the subview and hides the container,
 * but leaves the props as they were.
 */
using UnityEngine;

using DG.Tweening;

using TMPro;
using UnityEngine.UI;
using ZENTANOR;


namespace EFMat
{
	#region VIEW

	public class EFMatTutorialControllerView : TaskPattern.GeneralTaskView
	{
		#region PROPERTIES
		public IEFMatTutorialControllerViewDelegate viewDelegate;
		private EFMatTutorialControllerViewElements _elements { get{ return Elements as EFMatTutorialControllerViewElements; } }

		private EFMatSectionInfoView _tutorialInfoView;
		#endregion


		#region LIFECYCLE
		override protected void PreparePresent() 
		{
			CreateSubviews();
		}
		
		override protected bool DoPresent () 
		{
			_elements.container.gameObject.SetActive( true );

			ShowUFO();

			return false;
		}

		/// <summary>
		/// Both the props container and the ufo object must be assigned in propsViewElements, or
		/// this dereferences null.
		/// </summary>
		private void ShowUFO()
		{
			_elements.propsViewElements.container.gameObject.SetActive( true );
			_elements.propsViewElements.ufo.gameObject.SetActive( true );
		}
		
		override protected bool DoDismiss ()
		{
			_tutorialInfoView.Dismiss( null );

			_elements.container.gameObject.SetActive( false );
			
			return false;
		}
		
		public void PresentTutorialIntro()
		{
			_tutorialInfoView.Present( null );
		}
		
		/// <summary>
		/// The subview is not dismissed here. It closes when the controller ends and DoDismiss
		/// runs.
		/// </summary>
		private void TutorialContinue( EFMatSectionInfoView sender )
		{
			viewDelegate?.StartTutorial();
		}
		#endregion
		
		
		#region PRIVATE
		private void CreateSubviews()
		{
			_tutorialInfoView = new EFMatSectionInfoView();

			_tutorialInfoView.SetElements( _elements.tutorialIntroElements );
			_tutorialInfoView.SetConfig( new EFMatSectionInfoViewConfig()
			{
				continueAction = TutorialContinue 
			} );
		}
		#endregion
	}

	#endregion


	#region ELEMENTS
	public class EFMatTutorialControllerViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
	{
		public Transform container;

		public EFMatPropsViewElements propsViewElements;
		public EFMatSectionInfoViewElements tutorialIntroElements;
	}

	#endregion


	#region CONFIG
	public class EFMatTutorialControllerViewConfig : TaskPattern.ITaskViewConfig
	{
	}

	#endregion
}
