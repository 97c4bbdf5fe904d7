using System;

namespace RALNOFEN.Scripting
{
    // A function that a script must define, with its return type
    public class FunctionSignature
    {
        public string Name { get; }
        public Type ReturnType { get; }

        public FunctionSignature(string name, Type returnType)
        {
            Name = name;
            ReturnType = returnType;
        }
    }
}
