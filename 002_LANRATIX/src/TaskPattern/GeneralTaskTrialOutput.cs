/*
 * Trial output carrying the response output, which is null when the trial had no response.
 */
namespace TaskPattern
{
    public class GeneralTaskTrialOutput : ITaskTrialOutput
    {
        public ITaskResponseOutput responseOutput;
    }
}
