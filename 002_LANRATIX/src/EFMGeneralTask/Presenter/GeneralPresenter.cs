/*
 * Presents a stimulus by picking one affordance, presenting it, and calling back with itself when
 * that affordance reports done. The affordance is picked on every Present call, so a selector can
 * return a different one each time.
 */
using System;
using UnityEngine;

namespace EFMGeneralTask.Presenter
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



        // multiple possibilities to make it possible to use multiple affordances. 
        // subclasses may overide and do soemthing else entirely
        private IGeneralAffordance UseAffordance()
        {
            // Precedence: the selector function wins, then the delegate, and the fixed Affordance
            // is used only when neither is set.
            if (AffordanceSelector != null)
            {
                return AffordanceSelector();
            }
            if (AffordanceSelectorDelegate != null)
            {
                return AffordanceSelectorDelegate.SelectAffordance(this);
            }
            return Affordance;
        }




       
        public virtual void Present(Action<IGeneralPresenter> presentDone = null)
        {
            _presentdone = presentDone;
            // If the chosen affordance is null, nothing is presented and the presentDone callback
            // is not invoked. The callback is stored before presenting because an affordance may
            // finish synchronously, as the base GeneralAffordance does.
            UseAffordance()?.Present((affordance) => PresentAffordanceDone(affordance));
        }

        protected virtual void PresentAffordanceDone(IGeneralAffordance affordance)
        {
            _presentdone?.Invoke(this);
        }



        public IGeneralPresenter SetAffordance(IGeneralAffordance affordance)
        {
            Affordance = affordance;
            return this;
        }

        public IGeneralPresenter SetAffordanceSelectorDelegate(IAffordanceSelectorDelegate affordanceSelectorDelegate)
        {
            AffordanceSelectorDelegate = affordanceSelectorDelegate;
            return this;
        }

        public IGeneralPresenter SetAffordanceSelector(Func<IGeneralAffordance> affordanceSelector)
        {
            AffordanceSelector = affordanceSelector;
            return this;
        }
    }


}
