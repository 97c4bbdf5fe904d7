/*
 * Base affordance that stores its elements, config and event handler through chainable setters. By
 * default Present completes at once by calling back with itself, and subclasses override Present
 * or PresentDone to show something over time.
 */
using System;
using UnityEngine;


namespace EFMGeneralTask
{
    public class GeneralAffordance : IGeneralAffordance
    {
        /// <summary>
        /// Saved by Present and invoked by PresentDone, and replaced on every Present call.
        /// </summary>
        protected Action<IGeneralAffordance> _presentDone;

        protected IGeneralAffordanceElements Elements { get; private set; }
        protected IGeneralAffordanceConfig Config { get; private set; }
        /// <summary>
        /// A responder sets this before presenting; this base class does not invoke it, so
        /// subclasses call it when the user acts.
        /// </summary>
        protected Action<IGeneralAffordance> AffordanceEventHandler { get; private set; }


        /// <summary>
        /// Configure and SetConfig both just replace Config.
        /// </summary>
        public virtual IGeneralAffordance Configure(IGeneralAffordanceConfig config)
        {
            Config = config;
            return this;
        }

        public virtual void Present(Action<IGeneralAffordance> presentDone = null)
        {
            _presentDone = presentDone;
            PresentDone();
        }

        protected virtual void PresentDone()
        {
            _presentDone?.Invoke(this);
        }

        public IGeneralAffordance SetElements(IGeneralAffordanceElements affordanceElements)
        {
            Elements = affordanceElements;
            return this;
        }

        public IGeneralAffordance SetConfig(IGeneralAffordanceConfig config)
        {
            Config = config;
            return this;
        }

        public IGeneralAffordance SetEventHandler(System.Action<IGeneralAffordance> eventHandler)
        {
            AffordanceEventHandler = eventHandler;
            return this;
        }

    }
}
