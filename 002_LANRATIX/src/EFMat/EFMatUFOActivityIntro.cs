/*
 * Extends the intro so that finishing it starts an activity instead of ending straight away. When
 * the intro view is done, the panel is hidden through a hook, the activity is created on first
 * use, reconfigured, and begun. When the activity ends, the intro ends. The hooks are virtual and
 * do nothing here.
 */
using DG.Tweening;

using RALNOFEN.Async;

using UnityEngine;

using ZENTANOR;
using TMPro;
using RALNOFEN.Utility;


namespace EFMat
{
	public class EFMatUFOActivityIntro : EFMatUFOTaskIntro
	{
		protected EFMatUFOActivityIntroConfig _config {get { return this.Config as EFMatUFOActivityIntroConfig;}}
		
		protected EFMatTroActivity Activity { get; set; }

		override protected void IntroViewDone()
		{
			BeginActivity();
		}

		protected void BeginActivity()
		{
			HideIntroPanel();

			// The activity is created only once. Later runs reuse it but call ConfigureActivity
			// again each time.
			if( Activity == null )
			{
				Activity = CreateActivity();
			}

			ConfigureActivity();

			Activity.Begin( ActivityDone );
		}
		
		protected bool ActivityControlsUFO()
		{
			// The == true comparison treats a null config the same as false.
			return _config?.activityControlsUFO == true;
		}
		
		protected virtual void HideIntroPanel()
		{
		}
		
		protected virtual EFMatTroActivity CreateActivity()
		{
			return null;
		}
		
		protected virtual void ConfigureActivity()
		{}
		
		protected virtual void ActivityDone( TaskPattern.ITaskActivity activity )
		{
			End();
		}
	}

	#region CONFIG
	public class EFMatUFOActivityIntroConfig : EFMatUFOTaskIntroConfig
	{
		public EFMatTroActivityViewElements activityViewElements;

		public bool activityControlsUFO;
	}
	#endregion
}
