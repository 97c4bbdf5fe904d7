/*
 * Response result carrying the selected integer, the start and elapsed times, and the responder
 * output it came from, which ResponderOutput returns.
 */
namespace TaskPattern
{
    public class GeneralTaskResponseOutput : ITaskResponseOutput, ISelectedIntResponseValue, ITaskResponderOutputSource
    {
        public int SelectedInt { get; set; }
        public ITaskResponderOutput responderOutput;
        public float startTime;
        public float elapsedTime;

        public ITaskResponderOutput ResponderOutput()
        {
            return responderOutput;
        }
    }
}
