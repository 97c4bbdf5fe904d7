/*
 * Presents trial feedback, then reports completion through the done callback.
 */
using System;

namespace TaskPattern
{
    public interface ITaskTrialFeedback
    {
        void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done);
    }
}
