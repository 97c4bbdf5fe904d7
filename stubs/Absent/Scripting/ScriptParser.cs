// Stands for the absent script interpreter: the script language behind ScriptParser is not part of this program.
namespace RALNOFEN.Scripting
{
    public static class ScriptParser
    {
        // Refuses every script, as the parser refuses a script it cannot read
        public static Script LexAndParseScript(string script, FunctionSignature[] functions)
        {
            throw new ScriptParsingException(1, 1, "The script interpreter is not part of this program");
        }
    }
}
