/*
 * Keeps a table of named variables, each with a type fixed when it is declared. Reads and writes
 * pass through ParameterValues.Convert, so a value comes back as the type asked for and is stored
 * as the declared type. Unknown names and failed conversions both surface as
 * ScriptRuntimeException. Serialize turns the current values into a JSON object keyed by name.
 */
using System;
using System.Collections.Generic;
using LightJson;
using RALNOFEN.Parameters;

namespace RALNOFEN.Scripting
{
    // Named, typed variables
    public abstract class RuntimeContext
    {
        private class Variable
        {
            /// <summary>
            /// The declared type: SetExistingValue converts into it, and the error messages name
            /// it.
            /// </summary>
            public Type type;
            public object value;
        }

        private readonly Dictionary<string, Variable> variables = new Dictionary<string, Variable>();

        public bool VariableExists(string key)
        {
            return variables.ContainsKey(key);
        }

        // Declares the variable with this type, or redeclares it
        public void AddOrSetValue(string key, Type type, object value)
        {
            // Replaces the whole entry, so redeclaring can change the type and drops the old value
            // without converting it.
            variables[key] = new Variable { type = type, value = value };
        }

        public object GetRawValue(string key)
        {
            // Returns the stored object as it is, with no conversion.
            return GetVariable(key).value;
        }

        public T GetExistingValue<T>(string key)
        {
            Variable variable = GetVariable(key);
            try
            {
                // Only the four exception kinds caught below become ScriptRuntimeException; any
                // other exception passes through unchanged.
                return (T)ParameterValues.Convert(variable.value, typeof(T));
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                throw new ScriptRuntimeException($"Variable \"{key}\" of type {variable.type.Name} cannot be read as {typeof(T).Name}");
            }
        }

        // Sets a declared variable, converting the value to the variable's type
        public void SetExistingValue(string key, object value)
        {
            Variable variable = GetVariable(key);
            try
            {
                // If Convert throws, the old value stays, because the assignment happens only
                // after Convert returns.
                variable.value = ParameterValues.Convert(value, variable.type);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                throw new ScriptRuntimeException($"Variable \"{key}\" of type {variable.type.Name} cannot hold {value}");
            }
        }

        public JsonObject Serialize()
        {
            var data = new JsonObject();
            foreach (KeyValuePair<string, Variable> pair in variables)
            {
                // Only the values are written; the declared types are not in the output.
                data[pair.Key] = ParameterValues.ToJson(pair.Value.value);
            }
            return data;
        }

        private Variable GetVariable(string key)
        {
            // The null key is checked first because Dictionary.TryGetValue throws
            // ArgumentNullException on a null key.
            if (key == null || !variables.TryGetValue(key, out Variable variable))
            {
                throw new ScriptRuntimeException($"Variable \"{key}\" does not exist");
            }
            return variable;
        }
    }
}
