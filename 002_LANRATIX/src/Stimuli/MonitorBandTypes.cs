using RALNOFEN.Parameters;

namespace Stimuli
{
    // How a monitor band reduces the power spectral density within its range to one value (see BaseMonitorBand)
    public enum PowerCalcuation
    {
        MaximumPower,
        AveragePower
    }

    [PropertyGroupTitle("Warning Behavior", "")]
    public interface IMonitorBandWarningBehavior : IPropertyGroup
    {
        bool IsWarning(double power);

        double GetScore(double power);

        bool ShouldDisplayMeasuredValues();
    }
}
