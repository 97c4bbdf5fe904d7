/*
 * Runs an in transition and an out transition on up to two controllers together, and calls one
 * completion callback when every started transition has finished. Configure must supply the
 * configuration before Begin. Begin resets the counters, counts each controller that is present,
 * and each controller's done callback raises the completed count until it matches.
 */
using UnityEngine;

using DG.Tweening;
using TMPro;
using ZENTANOR;


namespace EFMat
{
	public class EFMatSceneTransition
	{
		#region PROPERTIES
		/// <summary>
		/// Configure sets this, and Begin reads it. Calling Begin before Configure would
		/// dereference a null configuration.
		/// </summary>
		EFMatSceneTransitionConfiguration Config { get; set; }

		private System.Action<EFMatSceneTransition> _transitionDone;
		private int _controllerCount;
		private int _transitionCompleteCount;
		#endregion


		#region LIFECYCLE
		public EFMatSceneTransition Configure( EFMatSceneTransitionConfiguration config )
		{
			Config = config;

			return this;
		}
		
		public void Begin( System.Action<EFMatSceneTransition> done )
		{
			_transitionDone = done;

			_controllerCount = 0;
			_transitionCompleteCount = 0;

			if( TransitionController( Config.inController, 
				                      Config.tranInProperties,
				                     true ) )
			{
				_controllerCount++;
			}

			if( TransitionController( Config.outController, 
				                     Config.transOutProperties, 
				                     false ) )
			{
				_controllerCount++;
			}
			
			// When both controllers are null, no callback will ever arrive, so done fires at once.
			if( _controllerCount < 1 )
			{
				Done();
			}
		}
		#endregion


		#region PRIVATE
		private bool TransitionController( EFMatGeneralTaskController controller, EFMatTransitionProperties properties, bool isTransIn )
		{
			// A missing controller is skipped, and false tells Begin not to count it.
			if( controller == null )
			{
				return false;
			}

			if( isTransIn )
			{
				controller.TransIn( properties,
				                   ControllerTransitionDone );
			}
			else 
			{
				controller.TransOut( properties,
				                    ControllerTransitionDone );
			}

			return true;
		}
		
		private void ControllerTransitionDone( EFMatGeneralTaskController controller )
		{
			_transitionCompleteCount++;

			// For example, with both controllers set the count is 2, so Done runs on the second
			// callback. With one controller it runs on the first.
			if( _transitionCompleteCount == _controllerCount )
			{
				Done();
			}
		}
		
		protected void Done()
		{
			_transitionDone?.Invoke( this );
		}
		#endregion
	}
	
	
	public class EFMatSceneTransitionConfiguration
	{
		public EFMatTransitionProperties tranInProperties;
		public EFMatTransitionProperties transOutProperties;

		public EFMatGeneralTaskController inController;
		public EFMatGeneralTaskController outController;
	}
}
