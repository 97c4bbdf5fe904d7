/*
 * Two stages that name another saved battery and look it up by name through BatterySerialization
 * whenever GetBattery is called. Both count as valid only while that lookup finds a battery. The
 * conditional stage parses its script against a ShouldRunBattery function returning bool. The
 * runner builds a context once with PrepareScriptContext and passes that same context to every
 * ShouldRunBattery call. Both stages list the saved battery names for the editor's dropdown.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Serialization;

namespace Stimuli
{
    // When the battery reaches this stage, the stages of another saved battery run
    [PropertyChoiceTitle("Sub-Battery", "SubBattery")]
    [PropertyChoiceInfo("Runs the stages of another battery.")]
    [StringDropdownDisplay("BatteryName", "Battery", nameof(GetBatteriesList))]
    public class SubBatteryStageInfo : BatteryStageInfo
    {
        [DisplayInputField("BatteryName")]
        public string BatteryName { get; set; }

        public override string DisplayStageTypeText => "Sub-Battery";
        public override string DisplayText => BatteryName;
        public override string DisplayName => BatteryName;

        /// <summary>
        /// Looks the battery up again on each call, with no caching, so renaming or deleting the
        /// saved battery takes effect immediately.
        /// </summary>
        public BatteryInfo GetBattery()
        {
            return BatterySerialization.GetBattery(BatteryName);
        }

        /// <summary>
        /// Dropdown entries: the current saved battery names, copied into a new list.
        /// </summary>
        public static List<string> GetBatteriesList()
        {
            return BatterySerialization.GetBatteryNames().ToList();
        }

        /// <summary>
        /// A null lookup makes the stage invalid; &amp;&amp; short-circuits, so base checks run
        /// only when the battery exists.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            return GetBattery() != null && base.CurrentValuesValid();
        }
    }

    // Runs another saved battery if its script's ShouldRunBattery() returns true; when looping, asks again after each
    // run, in the same script context
    [PropertyChoiceTitle("Conditional Sub-Battery", "ConditionalSubBattery")]
    [PropertyChoiceInfo("Runs the stages of another battery when a script says so, once or for as long as it says so.")]
    [StringDropdownDisplay("BatteryName", "Battery", nameof(GetBatteriesList))]
    [MultiLineStringFieldDisplay("Script", "Script", "")]
    [BoolDisplay("LoopBattery", "Loop Battery", false)]
    public class ConditionalSubBatteryStageInfo : BatteryStageInfo
    {
        [DisplayInputField("BatteryName")]
        public string BatteryName { get; set; }

        [DisplayInputField("Script")]
        public string Script { get; set; }

        [DisplayInputField("LoopBattery")]
        public bool LoopBattery { get; set; }

        public override string DisplayStageTypeText => "Conditional Sub-Battery";
        public override string DisplayText => BatteryName;
        public override string DisplayName => BatteryName;

        public BatteryInfo GetBattery()
        {
            return BatterySerialization.GetBattery(BatteryName);
        }

        public static List<string> GetBatteriesList()
        {
            return BatterySerialization.GetBatteryNames().ToList();
        }

        /// <summary>
        /// Parses the script and pairs it with the global context; one returned context serves all
        /// ShouldRunBattery calls of a run.
        /// </summary>
        public ScriptRuntimeContext PrepareScriptContext(GlobalRuntimeContext globalContext)
        {
            return new ScriptRuntimeContext(globalContext, ParseScript());
        }

        public bool ShouldRunBattery(ScriptRuntimeContext context)
        {
            // nameof ties the script function's name to this method's name, so renaming the method
            // changes the function a script must define.
            return context.Script.ExecuteFunction<bool>(nameof(ShouldRunBattery), context);
        }

        public override bool CurrentValuesValid()
        {
            // Same rule as the plain sub-battery: the named battery must be found before base
            // validity is consulted.
            return GetBattery() != null && base.CurrentValuesValid();
        }

        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            // Verifies the script before the battery runs (throws ScriptParsingException)
            ParseScript();
            base.UpdateStateVarRectifier(rectifier);
        }

        private Script ParseScript()
        {
            // The script must define ShouldRunBattery returning bool, or parsing fails during
            // rectification.
            return ScriptParser.LexAndParseScript(Script, new[]
            {
                new FunctionSignature(nameof(ShouldRunBattery), typeof(bool))
            });
        }
    }
}
