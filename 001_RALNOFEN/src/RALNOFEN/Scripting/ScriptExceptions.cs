/*
 * Two script errors: one for parsing that carries the line and column where it failed, and one for
 * failures while a script runs.
 */
using System;

namespace RALNOFEN.Scripting
{
    public class ScriptParsingException : Exception
    {
        public readonly int line;
        public readonly int column;

        public ScriptParsingException(int line, int column, string message)
            : base(message)
        {
            this.line = line;
            this.column = column;
        }
    }

    public class ScriptRuntimeException : Exception
    {
        public ScriptRuntimeException(string message)
            : base(message)
        {
        }
    }
}
