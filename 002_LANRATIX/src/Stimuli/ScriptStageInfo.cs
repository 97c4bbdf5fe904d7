/*
 * A stage holding script source that must define a Run function returning void. It parses the
 * source, then runs Run on a context built over the battery's global variables. Rectification
 * performs the same parse, so a script that does not parse fails before the battery runs.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;

namespace Stimuli
{
    // Runs the Run() function of its script on the battery's global variables
    [PropertyChoiceTitle("Script", "Script")]
    [PropertyChoiceInfo("Runs a script on the battery's variables.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Script")]
    [MultiLineStringFieldDisplay("Script", "Script", "")]
    public class ScriptStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("Script")]
        public string Script { get; set; }

        public override string DisplayStageTypeText => "Script";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        /// <summary>
        /// Parses Script anew on every call rather than reusing the rectification parse, so the
        /// source as it stands at run time is what executes.
        /// </summary>
        public void Execute(GlobalRuntimeContext globalContext)
        {
            Script script = ParseScript();
            script.ExecuteFunction("Run", new ScriptRuntimeContext(globalContext, script));
        }

        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            // Verifies the script before the battery runs (throws ScriptParsingException)
            ParseScript();
            base.UpdateStateVarRectifier(rectifier);
        }

        private Script ParseScript()
        {
            // Parsing requires exactly this signature list; a script without a matching Run
            // function does not parse.
            return ScriptParser.LexAndParseScript(Script, new[] { new FunctionSignature("Run", typeof(void)) });
        }
    }
}
