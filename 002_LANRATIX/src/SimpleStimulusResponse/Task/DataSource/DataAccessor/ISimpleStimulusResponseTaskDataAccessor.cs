/*
 * Gives the data of a whole stimulus-response task: its header, its logging settings and the
 * feedback settings for practice and for assessment. It also gives one version accessor each for
 * the practice and the assessment parts.
 */
using SimpleStimulusResponse.Task.DataSource.JsonInterpretation;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Logging;

namespace SimpleStimulusResponse.Task.DataSource.DataAccessor
{
    public interface ISimpleStimulusResponseTaskDataAccessor : ISimpleStimulusResponseDataAccessor
    {
        SimpleStimulusResponseTaskJsonHeaderInfo HeaderInfo { get; }
        SimpleStimulusResponseTaskLoggingConfig LoggingConfig { get; }
        SimpleStimulusResponseTaskFeedbackConfig PracticeFeedbackConfig { get; }
        SimpleStimulusResponseTaskFeedbackConfig AssessmentFeedbackConfig { get; }

        ISimpleStimulusResponseVersionDataAccessor PracticeAccessor { get; }
        ISimpleStimulusResponseVersionDataAccessor AssessmentAccessor { get; }
    }
}
