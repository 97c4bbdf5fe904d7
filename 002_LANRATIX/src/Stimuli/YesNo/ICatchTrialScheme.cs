/*
 * Catch-trial settings: presence, next catch trial, forgiven false alarms, error text and its
 * duration, plus a hook receiving catch-trial stats.
 */
using RALNOFEN.Parameters;

namespace Stimuli.YesNo
{
    [PropertyGroupTitle("Catch Trials", "")]
    public interface ICatchTrialScheme : IPropertyGroup
    {
        string ErrorText { get; }

        double ErrorTextDuration { get; }

        bool HasCatchTrials();

        int GetNextCatchTrial();

        int GetFalseAlarmsForgiven();

        void NotifyCatchTrialStats(int catchTrialCount, int falseAlarmCount);
    }
}
