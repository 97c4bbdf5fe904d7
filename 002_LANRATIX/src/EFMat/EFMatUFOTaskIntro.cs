/*
 * An intro that, after presenting, fills its panel, plays the view's "in" sequence and, unless the
 * config waits for a click, starts a timer that acts like a tap. A tap or the timer stops the
 * timer and calls IntroViewDone, which ends the intro. Dismissal is deferred: DoDismiss stops the
 * timer and plays the "out" sequence, then dismisses the view, and DismissDone calls FinishEnd.
 * The shared coroutine host in CoroutineUtility runs the timer.
 */
using System;

using DG.Tweening;

using RALNOFEN.Async;

using UnityEngine;

using ZENTANOR;
using TMPro;
using RALNOFEN.Utility;


namespace EFMat
{
	public class EFMatUFOTaskIntro : EFMatTaskIntro
	{
		#region PROPERTIES
		protected Coroutine _autoPlayRoutine;
		protected EFmatUFOTaskIntroView _view { get{ return View as EFmatUFOTaskIntroView; } }
		private EFMatUFOTaskIntroConfig _config { get{ return Config as EFMatUFOTaskIntroConfig; } }
		#endregion
		
		#region VIEW DELEGATE
		override protected void PresentDone( TaskPattern.ITaskView sender )
		{
			SetIntroPanelContent();
			PlayIntroSequence();
			// The timer starts together with the intro sequence and does not wait for it to
			// finish.
			StartAutoplayDelay();
		}
		#endregion
		

		#region PRIVATE
		protected override void SetIntroPanelContent()
		{
			Debug.Log( String.Format( "[EFMatUFOTaskIntro] SetIntroPanelContent - {0}\n", Config ) );

			_view.SetMessage( _config.message );
			_view.SetButtonLabel( _config.continueLabel );
		}
		
		protected virtual void PlayIntroSequence()
		{
			_view.PlaySequenceWithId( "in", PlayIntroSequenceDone );
		}
		
		protected virtual void PlayIntroSequenceDone()
		{
		}

		
		protected virtual void PlayOutroSequence()
		{
			_view.PlaySequenceWithId( "out", PlayOutroSequenceDone );
		}
		
		protected virtual void PlayOutroSequenceDone()
		{
			View?.Dismiss( DismissDone );
		}
		
		
		protected virtual void StartAutoplayDelay()
		{
			// waitForClickToBegin defaults to true, so the timer is off unless a config clears it.
			// Then, after autoPlayDelay (default 20), the timer ends the intro.
			if( _config.waitForClickToBegin )
			{
				return;
			}
			
			CancelAutoplayDelay();
			
			_autoPlayRoutine = CoroutineUtility.Mono.StartCoroutine( CoroutineUtility.TimedCoroutine( _config.autoPlayDelay, AutoplayDelayDone ) );
		}
		
		protected void AutoplayDelayDone()
		{
			_autoPlayRoutine = null;
			
			// A null sender follows the same path as a tap, so the timer and the button share one
			// way out.
			OnViewEvent( null );
		}
		
		protected void CancelAutoplayDelay()
		{
			if( _autoPlayRoutine != null )
			{
				CoroutineUtility.Mono.StopCoroutine( _autoPlayRoutine );
			}
		}
		#endregion


		#region VIEW DELEGATE
		override protected void OnViewEvent( TaskPattern.ITaskView sender )
		{
			// Stopping the timer before finishing keeps it from firing a second time after a tap.
			CancelAutoplayDelay();
			IntroViewDone();
		}
		#endregion

		
		#region PRIVATE
		protected virtual void IntroViewDone()
		{
			End();
		}
		#endregion

		
		#region VIEW MANAGEMENT
		protected override void DoDismiss()
		{
			Debug.Log( "[EFMatUFOTaskIntro] DoDismiss\n" );

			CancelAutoplayDelay();
			// The view is not dismissed here. PlayOutroSequenceDone dismisses it after the "out"
			// sequence completes, and FinishEnd is deferred until after that dismissal.
			PlayOutroSequence();
		}
		
		protected override void DismissDone ( TaskPattern.ITaskView sender )
		{
			Debug.Log( "[EFMatUFOTaskIntro] DismissDone\n" );

			FinishEnd();
		}
		#endregion
	}

	#region CONFIG
	public class EFMatUFOTaskIntroConfig : EFMatTaskIntroConfig
	{
		public float displayButtonDelay;
		public bool waitForClickToBegin = true;
		public float autoPlayDelay = 20f;
	}

	#endregion

}
