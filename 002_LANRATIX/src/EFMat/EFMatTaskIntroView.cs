/*
 * The view for a task intro, which shows a panel containing a message, a labelled button and a
 * content container. Presenting it activates the outer container and the panel. Dismissing it
 * hides only the outer container. The button's click is turned into the base view event through
 * TappedButton. Every panel method first checks that the elements provide a panel.
 */
using RALNOFEN.Async;

using UnityEngine;
using UnityEngine.UI;

using ZENTANOR;
using TMPro;
using DG.Tweening;


namespace EFMat
{
	#region VIEW
	
	public class EFmatTaskIntroView : TaskPattern.GeneralTroActivityView
	{
		#region PROPERTIES
		protected EFmatTaskIntroViewElements _elements { get{ return Elements as EFmatTaskIntroViewElements; } }
		protected EFmatTaskIntroViewConfig _config { get{ return Config as EFmatTaskIntroViewConfig; } }
		
		/// <summary>
		/// This is null when Elements is missing, is not this elements type, or has no panel
		/// assigned. The panel methods then do nothing.
		/// </summary>
		protected EFMatTaskIntroPanelViewElements _introPanel { get{ return _elements?.introPanelViewElements; } }
		#endregion
		
		
		#region VIEW MANAGE
		protected override bool DoPresent()
		{
			Debug.Log( "[EFmatTaskIntroView] DoPresent\n" );

			_elements.container.gameObject.SetActive( true );

			ShowIntroPanel();
			
			return false;
		}
		protected override bool DoDismiss()
		{
			_elements.container.gameObject.SetActive( false );
			
			return false;
		}
		#endregion
		
		#region UI UPDATES
		protected virtual void ShowIntroPanel()
		{
			if( _introPanel == null  )
			{
				return;
			}

			_introPanel.container.gameObject.SetActive( true );
			_introPanel.contentContainer.gameObject.SetActive( true );
		}
		#endregion
		
		#region UI CONTENT
		public virtual void SetButtonLabel( string label )
		{
			if( _introPanel == null  )
			{
				return;
			}

			_introPanel.buttonLabel.text = label;
		}
		
		public virtual void SetMessage( string message )
		{
			if( _introPanel == null  )
			{
				return;
			}

			_introPanel.message.text = message;
		}
		#endregion
		
		#region EVENTS
		protected override void AddListeners()
		{
			if( _introPanel == null  )
			{
				return;
			}

			// Existing handlers are cleared first, so calling AddListeners repeatedly leaves one
			// click handler instead of stacking duplicates.
			RemoveListeners();
			
			// The index 0 is passed through, but TappedButton does not use it.
			_introPanel.button.onClick.AddListener( () => { TappedButton( 0 ); } );
		}
		
		protected override void RemoveListeners()
		{
			if( _introPanel == null  )
			{
				return;
			}

			// RemoveAllListeners clears only the handlers added from script. Handlers set up in
			// the Unity inspector remain.
			_introPanel.button.onClick.RemoveAllListeners();
		}
		
		protected virtual void TappedButton ( int index )
		{
			// Raises the generic view event. The owning activity receives this in OnViewEvent.
			ViewEventHandler?.Invoke( this );
		}
		#endregion
	}
	
	#endregion
	
	
	#region ELEMENTS
	/// <summary>
	/// Adds a reference to the intro panel's elements on top of the base activity elements.
	/// </summary>
	public class EFmatTaskIntroViewElements : TaskPattern.GeneralTroActivityViewElements
	{
		public EFMatTaskIntroPanelViewElements introPanelViewElements;
	}

	public class EFMatTaskIntroPanelView : TaskPattern.GeneralTaskView
	{
	}
	
	public class EFMatTaskIntroPanelViewConfig : TaskPattern.ITaskViewConfig
	{
	}
	
	/// <summary>
	/// Scene references for the intro panel. The view sets the text of message and buttonLabel
	/// directly.
	/// </summary>
	public class EFMatTaskIntroPanelViewElements : MonoBehaviour , TaskPattern.ITaskViewElements
	{
		public Transform container;
		public Transform contentContainer;
		
		public Button button;
		public TMP_Text buttonLabel;
		
		public TMP_Text message;
	}

	#endregion
	
	
	#region CONFIG

	public class EFmatTaskIntroViewConfig : TaskPattern.GeneralTroActivityViewConfig
	{
	}
	
	#endregion
}
