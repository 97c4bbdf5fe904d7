/*
 * Fills the intro panel with the configured message and button label once the view reports that it
 * has finished presenting.
 */
using RALNOFEN.Async;

using UnityEngine;

using ZENTANOR;
using TMPro;
using RALNOFEN.Utility;


namespace EFMat
{
	public class EFMatTaskIntro : TaskPattern.GeneralTroActivity
	{
		#region PROPERTIES
		EFmatTaskIntroView _view { get{ return View as EFmatTaskIntroView; } }
		EFMatTaskIntroConfig _config { get{ return Config as EFMatTaskIntroConfig; } }
		#endregion
		
		
		#region VIEW DELEGATE
		override protected void PresentDone( TaskPattern.ITaskView sender )
		{
			SetIntroPanelContent();
		}
		#endregion
		

		#region PRIVATE
		/// <summary>
		/// This is virtual so that subclasses can change what is written. It expects View and
		/// Config to be the EFMat intro types. Otherwise the casts give null.
		/// </summary>
		protected virtual void SetIntroPanelContent()
		{
			_view.SetMessage( _config.message );
			_view.SetButtonLabel( _config.continueLabel );
		}
		#endregion
	}
	
	public class EFMatTaskIntroConfig : TaskPattern.ITaskActivityConfig
	{
		public string message;
		public string continueLabel;
	}
}
