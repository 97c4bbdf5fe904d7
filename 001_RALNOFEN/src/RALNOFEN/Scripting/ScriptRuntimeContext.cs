namespace RALNOFEN.Scripting
{
    // The local variables of one run of a script, beside the battery's global variables
    public class ScriptRuntimeContext : RuntimeContext
    {
        public GlobalRuntimeContext GlobalContext { get; }
        public Script Script { get; }

        public ScriptRuntimeContext(GlobalRuntimeContext globalContext, Script script)
        {
            GlobalContext = globalContext;
            Script = script;
        }
    }
}
