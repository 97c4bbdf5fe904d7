/*
 * Responder that records a start time, attaches its handler to the affordance and presents it.
 * Every affordance event produces an output with the start time and the time elapsed since then.
 * That output is passed to the done callback given to Begin.
 */
using System;
using UnityEngine;

namespace GeneralTask.Response
{
	public class GeneralResponder : IGeneralResponder
	{
		public IGeneralAffordance Affordance { get; set; }

		protected Action<IResponderOutput> ResponderDoneAction { get; private set; }

		protected float _startTime;
		protected float _elapsedTime;

		public virtual IGeneralResponder Configure(IGeneralResponderConfig config)
		{
			return this;
		}

		public void Begin(Action<IResponderOutput> responderDone = null)
		{
			this.ResponderDoneAction = responderDone;

			this.SetStartTime();

			// The handler is set before Present, so an event raised while presenting is still
			// handled.
			this.Affordance?.SetEventHandler(this.OnAffordanceEvent);
			this.Affordance?.Present();
		}

		protected virtual void SetStartTime()
		{
			this._startTime = Time.timeSinceLevelLoad;
		}

		protected virtual void SetElapsedTime()
		{
			// Both times come from Time.timeSinceLevelLoad: a start at 12.5 and an event at 14.0
			// give an elapsed time of 1.5.
			this._elapsedTime = Time.timeSinceLevelLoad - this._startTime;
		}

		protected virtual void OnAffordanceEvent(IGeneralAffordance sender)
		{
			var responderOutput = this.ConstructOutput(sender);

			this.ResponderDoneAction?.Invoke(responderOutput);
		}
		
		protected IResponderOutput ConstructOutput(IGeneralAffordance sender)
		{
			this.SetElapsedTime();
			
			return new GeneralResponderOutput
			{
				startTime = this._startTime,
				elapsedTime = this._elapsedTime
			};
		}

		public IGeneralResponder SetAffordance(IGeneralAffordance responderAffordance)
		{
			this.Affordance = responderAffordance;
			return this;
		}
	}
	
	public class GeneralResponderOutput : IResponderOutput
	{
		public float startTime;
		public float elapsedTime;
	}
}
