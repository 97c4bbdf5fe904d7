using System;
using RALNOFEN.Parameters;

namespace RALNOFEN.Scripting
{
    // A parsed script (ScriptParser.LexAndParseScript makes it): its functions run in a ScriptRuntimeContext
    public abstract class Script
    {
        // Returns the function's return value (null for a void function)
        public abstract object ExecuteFunction(string functionName, ScriptRuntimeContext context);

        public T ExecuteFunction<T>(string functionName, ScriptRuntimeContext context)
        {
            object result = ExecuteFunction(functionName, context);
            try
            {
                return (T)ParameterValues.Convert(result, typeof(T));
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                throw new ScriptRuntimeException($"Function \"{functionName}\" returned {result ?? "null"}, not a {typeof(T).Name}");
            }
        }
    }
}
