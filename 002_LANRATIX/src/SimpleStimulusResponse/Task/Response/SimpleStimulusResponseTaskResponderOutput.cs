/*
 * Adds a flag recording whether the trial ended by timing out with no response.
 */
using TaskPattern;

namespace SimpleStimulusResponse.Task.Response
{
    public class SimpleStimulusResponseTaskResponderOutput : GeneralTaskResponderOutput
    {
        public bool timedOut;
    }
}
