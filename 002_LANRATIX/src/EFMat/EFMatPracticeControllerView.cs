/*
 * Builds the screen for the practice controller out of three EFMatSectionInfoView subviews:
 * practice intro, remedial intro and segue. Each subview is created in PreparePresent and given
 * its own continueAction. When that action fires, it dismisses its subview and then calls the
 * matching ContinueFrom method on viewDelegate, so the controller decides what appears next. The
 * Present methods only show a subview. The controller must call them in order, and only after
 * PreparePresent has created the subviews.
 */
using UnityEngine;

using DG.Tweening;

using TMPro;
using UnityEngine.UI;
using ZENTANOR;


namespace EFMat
{
	#region VIEW

	public class EFMatPracticeControllerView : TaskPattern.GeneralTaskView
	{
		#region PROPERTIES
		/// <summary>
		/// This field may be null. Each continue handler uses ?. so that a tap with no delegate
		/// only dismisses the subview.
		/// </summary>
		public IEFMatPracticeControllerViewDelegate viewDelegate;
		private EFMatPracticeControllerViewElements _elements { get{ return Elements as EFMatPracticeControllerViewElements; } }

		private EFMatSectionInfoView _practiceInfoView;
		private EFMatSectionInfoView _remedialInfoView;
		private EFMatSectionInfoView _segueInfoView;
		#endregion


		#region LIFECYCLE
		override protected void PreparePresent() 
		{
			CreateSubviews();
		}
		
		override protected bool 	DoPresent () 
		{
			_elements.container.gameObject.SetActive( true );

			return false;
		}	
		
		/// <summary>
		/// All three subviews are dismissed whether they are showing or not. The outer container is
		/// hidden last.
		/// </summary>
		override protected bool 	DoDismiss () 
		{
			_practiceInfoView.Dismiss( null );
			_remedialInfoView.Dismiss( null );
			_segueInfoView.Dismiss( null );

			_elements.container.gameObject.SetActive( false );

			return false;
		}
		
		public void PresentPracticeIntro()
		{
			_practiceInfoView.Present( null );
		}
		
		/// <summary>
		/// The sender is ignored. The subview is dismissed before the delegate is told, so the next
		/// screen the controller presents does not overlap it.
		/// </summary>
		private void PracticeContinue( EFMatSectionInfoView sender )
		{
			_practiceInfoView.Dismiss( null );

			viewDelegate?.ContinueFromPractice();
		}
		
		public void PresentRemedialIntro()
		{
			_remedialInfoView.Present( null );
		}
		
		private void RemedialContinue( EFMatSectionInfoView sender )
		{
			_remedialInfoView.Dismiss( null );

			viewDelegate?.ContinueFromRemedial();
		}
		
		public void PresentSegue()
		{
			_segueInfoView.Present( null );
		}
		
		private void SegueContinue( EFMatSectionInfoView sender )
		{
			_segueInfoView.Dismiss( null );

			viewDelegate?.ContinueFromSegue();
		}
		#endregion
		
		
		#region PRIVATE
		/// <summary>
		/// New subview instances are built on every call, which replaces any from an earlier
		/// present. Each one takes its elements from the matching field on _elements. The segue
		/// uses taskIntroElements.
		/// </summary>
		private void CreateSubviews()
		{
			//practice intro
			_practiceInfoView = new EFMatSectionInfoView();

			_practiceInfoView.SetElements( _elements.practiceIntroElements );
			_practiceInfoView.SetConfig( new EFMatSectionInfoViewConfig()
			{
				continueAction = PracticeContinue 
			} );


			//remedial intro
			_remedialInfoView = new EFMatSectionInfoView();

			_remedialInfoView.SetElements( _elements.remedialIntroElements );
			_remedialInfoView.SetConfig( new EFMatSectionInfoViewConfig()
			{
				continueAction = RemedialContinue
			} );


			//segue
			_segueInfoView = new EFMatSectionInfoView();

			_segueInfoView.SetElements( _elements.taskIntroElements );
			_segueInfoView.SetConfig( new EFMatSectionInfoViewConfig()
			{
				continueAction = SegueContinue 
			} );
		}
		#endregion
	}

	#endregion


	#region ELEMENTS
	/// <summary>
	/// A scene component that holds references to the container and to the three subviews' element
	/// sets. The view reads it through the Elements cast.
	/// </summary>
	public class EFMatPracticeControllerViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
	{
		public Transform container;

		public EFMatSectionInfoViewElements practiceIntroElements;
		public EFMatSectionInfoViewElements remedialIntroElements;
		public EFMatSectionInfoViewElements taskIntroElements;
	}

	#endregion


	#region CONFIG
	public class EFMatPracticeControllerViewConfig : TaskPattern.ITaskViewConfig
	{
	}

	#endregion
}
