/*
 * Configures a stage that names a hub battery and a hub scene, per its info text to run that
 * battery when the stage would run. GetBatteriesList fills the battery dropdown, and GetBattery
 * resolves BatteryName through BatterySerialization on every call.
 */
using RALNOFEN.Parameters;
using Serialization;
using System.Collections.Generic;
using System.Linq;

namespace Stimuli
{
    [PropertyChoiceTitle("HubBattery", "")]
    [PropertyChoiceInfo("When this battery stage would run, execute a hub battery.")]
    [StringFieldDisplay("StageLabel", label: "Stage Label", defaultValue: "HubBattery")]
    [StringDropdownDisplay(key: "BatteryName", label: "Battery", choiceListGenerator:nameof(GetBatteriesList))]
    [StringFieldDisplay("HubSceneName", label: "Hub Scene Name", defaultValue: "HubBasicScene")]
    public class HubBatteryStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("BatteryName")]
        public string BatteryName { get; set; }

        [DisplayInputField("HubSceneName")]
        public string HubSceneName { get; set; }

        public override string DisplayStageTypeText => "HubBattery";
        public override string DisplayText => StageLabel + " (" + BatteryName + ")";
        public override string DisplayName => StageLabel + " (" + BatteryName + ")";

        public BatteryInfo GetBattery()
        {
            return BatterySerialization.GetBattery(BatteryName);
        }

        public static List<string> GetBatteriesList()
        {
            return BatterySerialization.GetBatteryNames().ToList();
        }

        /// <summary>
        /// A name that does not resolve to a battery makes the stage invalid before base validation
        /// runs; otherwise the base result stands.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            if (GetBattery() == null) return false;
            return base.CurrentValuesValid();
        }
    }

}
