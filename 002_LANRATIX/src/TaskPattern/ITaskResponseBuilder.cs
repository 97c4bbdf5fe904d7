/*
 * Fluent builder: each setter returns the builder, so the response, responder, view and view
 * elements can be chained before BuildResponse.
 */
namespace TaskPattern
{
    public interface ITaskResponseBuilder
    {
        ITaskResponse BuildResponse();

        ITaskResponseBuilder SetResponse(ITaskResponse response);

        ITaskResponseBuilder SetResponder(ITaskResponder responder);

        ITaskResponseBuilder SetResponseView(ITaskView responseView);

        ITaskResponseBuilder SetResponseViewElements(ITaskViewElements responseViewElements);
    }
}
