/*
 * Two stage kinds that change settings for the stages after them. A Configuration stage holds one
 * options object, chosen among the three types that AppendSelection lists. An Increment Progress
 * stage holds an amount.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyChoiceTitle("Configuration", "Configuration")]
    [PropertyChoiceInfo("Sets the options of a kind of stage for the rest of the battery.")]
    public class ConfigurationStageInfo : BatteryStageInfo
    {
        [AppendSelection(typeof(WordListTaskEngine.ConfigurationOptions), typeof(QuestionTaskEngine.ConfigurationOptions),
            typeof(ProgressConfigurationOptions))]
        public IBatteryStageConfiguration BatteryStageConfiguration { get; set; }

        public override string DisplayStageTypeText => "Configuration";
        /// <summary>
        /// With no options chosen, the null concatenates as an empty string, giving "
        /// Configuration" with a leading space.
        /// </summary>
        public override string DisplayText => BatteryStageConfiguration?.BatteryStageName + " Configuration";
        public override string DisplayName => DisplayText;
    }

    [PropertyChoiceTitle("Increment Progress", "IncrementProgress")]
    [PropertyChoiceInfo("Adds to the progress variable that the Progress Options name.")]
    [DoubleFieldDisplay("IncrementBy", "Increment By", 1.0)]
    public class IncrementProgressStageInfo : BatteryStageInfo
    {
        [DisplayInputField("IncrementBy")]
        public double IncrementBy { get; set; }

        public override string DisplayStageTypeText => "Increment Progress";
        /// <summary>
        /// For an IncrementBy of 2.5 this reads "Increment Progress by 2.5".
        /// </summary>
        public override string DisplayText => $"Increment Progress by {IncrementBy}";
        public override string DisplayName => DisplayText;
    }
}
