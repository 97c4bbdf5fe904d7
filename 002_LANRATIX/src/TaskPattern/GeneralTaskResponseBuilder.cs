/*
 * Fluent builder that records a response, a responder, a response view and its elements through
 * setters that return the builder; BuildResponse here returns null.
 */
using UnityEngine;

namespace TaskPattern
{
    public class GeneralTaskResponseBuilder : ITaskResponseBuilder
    {
        private ITaskResponse _response = default;
        private ITaskResponder _responder = default;
        private ITaskView _responseView = default;
        private ITaskViewElements _responseViewElements = default;
        
        public virtual ITaskResponse BuildResponse()
        {
            return null;
        }

        public ITaskResponseBuilder SetResponse(ITaskResponse response)
        {
            _response = response;
            return this;
        }

        public ITaskResponseBuilder SetResponder(ITaskResponder responder)
        {
            _responder = responder;
            return this;
        }

        public ITaskResponseBuilder SetResponseView(ITaskView responseView)
        {
            _responseView = responseView;
            return this;
        }

        public ITaskResponseBuilder SetResponseViewElements(ITaskViewElements responseViewElements)
        {
            _responseViewElements = responseViewElements;
            return this;
        }
    }
}
