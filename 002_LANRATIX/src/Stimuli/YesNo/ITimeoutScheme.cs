/*
 * Timeout settings: the timeout, its message and display duration, an enabled check, and a hook
 * for the timeout count.
 */
using RALNOFEN.Parameters;

namespace Stimuli.YesNo
{
    [PropertyGroupTitle("Timeout", "")]
    public interface ITimeoutScheme : IPropertyGroup
    {
        double Timeout { get; }

        string TimeoutText { get; }

        double TimeoutTextDuration { get; }

        bool IsEnabled();

        void NotifyTimeoutStats(int timeoutCount);
    }
}
