/*
 * Wraps a responder and turns its result into a response output. Begin stores the ready callback
 * and starts the responder, falling back to DefaultResponder when none is assigned. Each responder
 * completion is checked with IsResponseReady. If it is ready, a GeneralTaskResponseOutput is built
 * and passed on; otherwise Continue is called so a subclass can keep collecting.
 */
using System;
using UnityEngine;

namespace TaskPattern
{
    public class GeneralTaskResponse: ITaskResponse
    {
        // Store this only until it's needed
        protected System.Action<ITaskResponseOutput> _responseReady;

        // ---  ITaskResponse  ---
        // (ITaskInstance) ---  Config  ---
        public ITaskResponseConfig Config { get; set; }
        public ITaskResponder Responder { get; set; }

        public virtual void Configure(ITaskResponseConfig config)
        {
            Config = config;
        }


        // ---  Begin/End API  ---


        // Responders (Should) manage view(s)

        public void Begin(System.Action<ITaskResponseOutput> responseReady)
        {
            _responseReady = responseReady;
            // DefaultResponder returns null here, so without an assigned responder Begin starts
            // nothing and the ready callback never fires.
            if (Responder == null) Responder = DefaultResponder();
            Responder?.Begin(ResponderDone);
        }

        private void ResponderDone(ITaskResponder responder, ITaskResponderOutput responderOutput)
        {
            if (IsResponseReady(responder, responderOutput))
            {
                ResponseReady(responder, responderOutput);
                return;
            }
            Continue(responder, responderOutput);
        }

        public void End()
        {
            Responder?.End();
        }

        protected virtual void Continue(ITaskResponder responder, ITaskResponderOutput responderOutput)
        {
            
        }

        /// <summary>
        /// Defaults to true, so the first responder result completes the response and Continue is
        /// not reached.
        /// </summary>
        protected virtual bool IsResponseReady(ITaskResponder responder, ITaskResponderOutput responderOutput)
        {
            return true;
        }
        
        private void ResponseReady(ITaskResponder responder, ITaskResponderOutput responderOutput)
        {
            ITaskResponseOutput result = ConstructResponseOutput(responder, responderOutput);
            _responseReady?.Invoke(result);
        }

        protected virtual ITaskResponseOutput ConstructResponseOutput(
            ITaskResponder responder,
            ITaskResponderOutput responderOutput)
        {
            // -1 fills any value the responder or its output cannot supply. Example: a responder
            // that is not an ISelectedIntResponseValueSource gives SelectedInt -1, while the times
            // still come from a GeneralTaskResponderOutput.
            ISelectedIntResponseValueSource responderIntValueSource = responder as ISelectedIntResponseValueSource;
            GeneralTaskResponderOutput generalTaskResponderOutput = responderOutput as GeneralTaskResponderOutput;
            
            return new GeneralTaskResponseOutput()
            {
                responderOutput = responderOutput,
                startTime = (generalTaskResponderOutput != null) ? generalTaskResponderOutput.startTime : -1,
                elapsedTime = (generalTaskResponderOutput != null) ? generalTaskResponderOutput.elapsedTime : -1,
                SelectedInt = (responderIntValueSource != null) ? responderIntValueSource.SelectedIntValue() : -1
            };
        }

        protected virtual ITaskResponder DefaultResponder()
        {
            return null;
        }
    }
}
