/*
 * Presenter that picks one affordance, presents it and passes completion back as itself. The
 * affordance comes from the selector function if set, else from the selector delegate, else from
 * the Affordance property. The setters return the presenter for chaining.
 */
using System;

namespace GeneralTask.Presenter
{
	public class GeneralPresenter : IGeneralPresenter
	{
		public IGeneralAffordance Affordance { get; set; }

		public Func<IGeneralAffordance> AffordanceSelector { get; private set; }
		
		public IAffordanceSelectorDelegate AffordanceSelectorDelegate { get; private set; }

		protected Action<IGeneralPresenter> _presentdone;

		public virtual IGeneralPresenter Configure(IGeneralPresenterConfig config)
		{
			return this;
		}

		private IGeneralAffordance UseAffordance()
		{
			if (this.AffordanceSelector != null)
			{
				return this.AffordanceSelector();
			}
			
			if (this.AffordanceSelectorDelegate != null)
			{
				return this.AffordanceSelectorDelegate.SelectAffordance(this);
			}
			
			return this.Affordance;
		}

		public virtual void Present(Action<IGeneralPresenter> presentDone = null)
		{
			// The callback is stored before presenting, so an affordance that finishes at once
			// still reaches it.
			this._presentdone = presentDone;

			// If no affordance is found, nothing is presented and the stored callback is never
			// invoked.
			this.UseAffordance()?.Present(this.PresentAffordanceDone);
		}

		protected virtual void PresentAffordanceDone(IGeneralAffordance affordance)
		{
			this._presentdone?.Invoke(this);
		}

		public IGeneralPresenter SetAffordance(IGeneralAffordance affordance)
		{
			this.Affordance = affordance;
			return this;
		}

		public IGeneralPresenter SetAffordanceSelectorDelegate(IAffordanceSelectorDelegate affordanceSelectorDelegate)
		{
			this.AffordanceSelectorDelegate = affordanceSelectorDelegate;
			return this;
		}

		public IGeneralPresenter SetAffordanceSelector(Func<IGeneralAffordance> affordanceSelector)
		{
			this.AffordanceSelector = affordanceSelector;
			return this;
		}
	}
}
