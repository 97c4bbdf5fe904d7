using System;

namespace RALNOFEN.Parameters
{
    // A parameter that must name a script variable was left blank
    public class KeyEmptyException : Exception
    {
        public readonly string keyPath;

        public KeyEmptyException(string keyPath)
            : base($"A required key in {keyPath} is empty")
        {
            this.keyPath = keyPath;
        }
    }
}
