/*
 * Wraps a presenter. Present forwards to it and reports done with this stimulus once the
 * presenter's callback arrives, passing through two overridable steps, PresenterPresentDone and
 * then PresentDone.
 */
using System;
using UnityEngine;

namespace EFMGeneralTask.Presenter
{
    public class GeneralStimulus : IGeneralStimulus
    {
        public IGeneralPresenter Presenter { get; set; }
        protected Action<IGeneralStimulus> _presentDone;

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
            _presentDone = presentDone;
            // With no presenter set, nothing is shown and the stored callback is never called.
            this.Presenter?.Present((presenter) => PresenterPresentDone(presenter));
        }

        protected virtual void PresenterPresentDone(IGeneralPresenter presenter)
        {
            PresentDone();
        }

        protected virtual void PresentDone()
        {
            _presentDone?.Invoke(this);
        }


    }

    public class IGeneralStimulusConfig
    {
    }
}
