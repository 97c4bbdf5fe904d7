using System;

namespace RALNOFEN.Parameters.Exceptions
{
    // A parameter and the script variable it names do not agree (type or value)
    public class KeyMismatchException : Exception
    {
        public readonly string keyName;
        public readonly string keyPath;

        public KeyMismatchException(string message, string keyName, string keyPath)
            : base(message)
        {
            this.keyName = keyName;
            this.keyPath = keyPath;
        }
    }

    // The parameters of a group cannot be put together into what it builds
    public class ParameterizedCompositionException : Exception
    {
        public readonly string keyPath;

        public ParameterizedCompositionException(string message, string keyPath)
            : base(message)
        {
            this.keyPath = keyPath;
        }
    }
}
