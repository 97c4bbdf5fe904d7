using RALNOFEN.Parameters;

namespace Stimuli
{
    // Options of one kind of stage that a ConfigurationStageInfo applies to the stages after it
    // (they read it through BatteryManager.GetConfiguration<T>)
    public interface IBatteryStageConfiguration : IPropertyGroup
    {
        string BatteryStageName { get; }
    }

    [PropertyChoiceTitle("Progress Options", "ProgressOptions")]
    [StringFieldDisplay("CurProgressKey", "Current Progress Variable", "")]
    public class ProgressConfigurationOptions : CommonPropertyGroup, IBatteryStageConfiguration
    {
        public string BatteryStageName => "Progress";

        // The global variable that IncrementProgressStageInfo stages add to
        [DisplayInputField("CurProgressKey")]
        public string CurProgressKey { get; set; }
    }
}
