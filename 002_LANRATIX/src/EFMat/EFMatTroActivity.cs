/*
 * Runs one activity: it creates its view if needed, gives it the configured elements and a default
 * view config, presents it, and starts playback once presentation completes. When the view raises
 * its event, the activity dismisses the view and ends after the dismissal finishes.
 */
using RALNOFEN.Async;

using UnityEngine;

using ZENTANOR;
using TMPro;
using RALNOFEN.Utility;


namespace EFMat
{
	public class EFMatTroActivity : TaskPattern.GeneralTroActivity
	{
		#region PROPERTIES
		protected EFMatTroActivityView _view { get{ return View as EFMatTroActivityView; } }
		protected EFMatTroActivityConfig _config { get{ return Config as EFMatTroActivityConfig; } }
		#endregion


		#region VIEW MANAGE
		protected override void CreateView()
		{
			if( View == null )
			{
				// The view is created only once and reused on later runs.
				View = new EFMatTroActivityView();
			}
		}
		
		protected override void SetViewConfig()
		{
			// A fresh view config leaves all three auto-continue flags false. With it, neither the
			// delay timer nor the end of the sequences ends the view.
			View.SetConfig( new EFMatTroActivityViewConfig() );
		}
		
		protected override void SetViewElements()
		{
			View.SetElements( _config.activityViewElements );
		}

		protected override void DoPresent()
		{
			// PresentDone starts playback, so Play never runs before presentation completes.
			View?.Present( PresentDone );
		}
		
		protected override void PresentDone( TaskPattern.ITaskView sender )
		{
			PlayActivity();
		}
		#endregion


		#region VIEW DELEGATE
		protected override void OnViewEvent( TaskPattern.ITaskView sender )
		{
			PlayActivityDone();
		}
		#endregion


		#region PRIVATE
		protected virtual void PlayActivity()
		{
			_view.Play();
		}
		
		protected virtual void PlayActivityDone()
		{
			// End is delayed until the dismissal reports back through DismissActivityDone.
			_view.Dismiss( DismissActivityDone ); 
		}
		
		protected void DismissActivityDone( TaskPattern.ITaskView sender )
		{
			ActivityDone();
		}
		
		private void ActivityDone()
		{
			End();
		}
		#endregion
	}

	public class EFMatTroActivityConfig : TaskPattern.ITaskActivityConfig
	{
		public EFMatTroActivityViewElements activityViewElements;
	}
}
