/*
 * Turns responder outputs into a response output. Begin supplies a default responder if none is
 * set and starts it. Each responder output is then either accepted, wrapped in a
 * GeneralResponseOutput and sent to responseReady, or handed to Continue for another cycle.
 */
using System;
using UnityEngine;

namespace EFMGeneralTask.Response
{
    public class GeneralResponse : IGeneralResponse
    {
        protected Action<IResponseOutput> _responseReady;
        public IGeneralResponder Responder { get; set; }


        public virtual IGeneralResponse Configure(IGeneralResponseConfig config)
        {
            return this;
        }

        public void Begin(System.Action<IResponseOutput> responseReady)
        {
            _responseReady = responseReady;
            // default
            Responder ??= DefaultResponder();
            Responder?.Begin((responderOutput) => ResponderDone(responderOutput));

        }

        // notification from the resppnder
        private void ResponderDone(IResponderOutput responderOutput)
        {
            // IsResponseReady is true by default, so the first responder output completes the
            // response and Continue is not reached.
            if (IsResponseReady(responderOutput)) {
                ResponseReady(responderOutput);
                return;
            }
            Continue(responderOutput);
        }



        // override to make more respond cycles by calling begin again in this responder method
        // for example you wattch for a click then you click then unti you click something else
        protected virtual void Continue(IResponderOutput responderOutput)
        {

        }

        /// <summary>
        /// An override that returns false must restart collection in Continue, because
        /// responseReady is called only from the accepted branch.
        /// </summary>
        protected virtual bool IsResponseReady(IResponderOutput responderOutput)
        {
            return true;
        }


        private void ResponseReady(IResponderOutput responderOutput)
        {
            _responseReady?.Invoke(ConstructResponseOutput(responderOutput));
        }



        // override to returning a musch more information
        protected virtual IResponseOutput ConstructResponseOutput(IResponderOutput responderOutput)
        {
            return new GeneralResponseOutput()
            {
                responderOutput = responderOutput,
            };
        }




        protected virtual IGeneralResponder DefaultResponder()
        {
            return new GeneralResponder();
        }

        public IGeneralResponse SetResponder(IGeneralResponder responder)
        {
            Responder = responder;
            return this;
        }

    }


    public class GeneralResponseConfig : IGeneralResponseConfig
    {

    }


    public class GeneralResponseOutput : IResponseOutput
    {
        public IResponderOutput responderOutput;
    }

}
