/*
 * Times one response. Begin records a start time, attaches a handler to the affordance and
 * presents it. When the affordance raises an event, the elapsed time is computed and a
 * GeneralResponderOutput goes to the callback given to Begin. Every event produces another output
 * that measures from the same start time.
 */
using System;
using UnityEngine;

namespace EFMGeneralTask.Response
{
    public class GeneralResponder : IGeneralResponder
    {
        protected float _startTime;
        protected float _elapsedTime;

        // the affordance is the waiting and what to present 
        public IGeneralAffordance Affordance { get; set; }
        protected Action<IResponderOutput> ResponderDoneAction { get; private set; }


        public virtual IGeneralResponder Configure(IGeneralResponderConfig config)
        {
            return this;
        }



        public void Begin(System.Action<IResponderOutput> responderDone = null)
        {
            ResponderDoneAction = responderDone;
            SetStartTime();
            // The handler is set before Present so that an event raised during presentation is
            // already caught.
            Affordance?.SetEventHandler((sender) => OnAffordanceEvent(sender));
            Affordance?.Present();
        }

        // reset reference time
        // time relative to this is response time or time elapsed from this time reference
        protected virtual void SetStartTime()
        {
            _startTime = Time.timeSinceLevelLoad;
        }

        // elapsed since reference time
        protected virtual void SetElapsedTime()
        {
            // Both times come from Unity's Time.timeSinceLevelLoad; for example, a start at 12.5
            // and an event at 14.0 give 1.5.
            _elapsedTime = Time.timeSinceLevelLoad - _startTime;
        }



        protected virtual void OnAffordanceEvent(IGeneralAffordance sender)
        {
            // general case response item selected
            ResponderDoneAction?.Invoke(ConstructOutput(sender));
        }

        protected IResponderOutput ConstructOutput(IGeneralAffordance sender)
        {
            SetElapsedTime();
            return new GeneralResponderOutput()
            {
                startTime = _startTime,
                elapsedTime = _elapsedTime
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
