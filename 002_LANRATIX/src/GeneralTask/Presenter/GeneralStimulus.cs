/*
 * Stimulus that delegates presenting to its Presenter and relays completion through
 * PresenterPresentDone and PresentDone, both overridable. With no Presenter set, Present does
 * nothing and its callback is never called.
 */
using System;

namespace GeneralTask.Presenter
{
	public class GeneralStimulus : IGeneralStimulus
	{
		public IGeneralPresenter Presenter { get; set; }

		protected Action<IGeneralStimulus> _presentDone = null;

		public virtual IGeneralStimulus Configure(IGeneralStimulusConfig config)
		{
			return this;
		}

		public IGeneralStimulus SetPresenter(IGeneralPresenter presenter)
		{
			this.Presenter = presenter;
			return this;
		}

		public virtual void Present(Action<IGeneralStimulus> presentDone = null)
		{
			this._presentDone = presentDone;
			this.Presenter?.Present(this.PresenterPresentDone);
		}

		protected virtual void PresenterPresentDone(IGeneralPresenter presenter)
		{
			this.PresentDone();
		}

		protected virtual void PresentDone()
		{
			this._presentDone?.Invoke(this);
		}
	}
	
	public class IGeneralStimulusConfig
	{
		public IGeneralStimulusConfig() {}
	}
}
