using System;
using System.Collections.Generic;
using RALNOFEN.Parameters.Exceptions;

namespace RALNOFEN.Parameters
{
    // Collects the script variables that a battery reads before any stage writes them.
    // The stages are visited from the last to the first: what a stage writes satisfies what the later ones read.
    public class InputRectificationContainer
    {
        // Variable name -> the type of the parameter that reads it
        public readonly Dictionary<string, Type> unsatisfiedVariables = new Dictionary<string, Type>();

        // Visits one stage (or any group): its outputs first, then its inputs
        public void Rectify(IPropertyGroup group)
        {
            SatisfyOutputs(group);
            RequireInputs(group);
        }

        private void SatisfyOutputs(IPropertyGroup group)
        {
            foreach (PropertyGroupLayout.Field field in PropertyGroupLayout.Of(group.GetType()).Outputs)
            {
                string variable = field.KeyProperty?.GetValue(group) as string;
                if (!string.IsNullOrWhiteSpace(variable))
                {
                    unsatisfiedVariables.Remove(variable);
                }
            }
            foreach (IPropertyGroup child in PropertyGroupExtensions.ChildGroups(group))
            {
                SatisfyOutputs(child);
            }
        }

        private void RequireInputs(IPropertyGroup group)
        {
            foreach (PropertyGroupLayout.Field field in PropertyGroupLayout.Of(group.GetType()).Inputs)
            {
                string variable = field.KeyProperty?.GetValue(group) as string;
                if (string.IsNullOrWhiteSpace(variable))
                {
                    continue;
                }
                Type type = VariableType(field.Property.PropertyType);
                if (unsatisfiedVariables.TryGetValue(variable, out Type required) && required != type)
                {
                    if (!IsNumber(required) || !IsNumber(type))
                    {
                        throw new KeyMismatchException(
                            $"variable \"{variable}\" is read as {type.Name} here and as {required.Name} by a later stage",
                            field.Key, group.GetGroupPath());
                    }
                    // An int and a double read of one variable: ask for a double
                    type = typeof(double);
                }
                unsatisfiedVariables[variable] = type;
            }
            foreach (IPropertyGroup child in PropertyGroupExtensions.ChildGroups(group))
            {
                RequireInputs(child);
            }
        }

        // The type a variable must have to set the field: enums are read from ints, floats from doubles
        private static Type VariableType(Type fieldType)
        {
            return fieldType.IsEnum ? typeof(int) : fieldType == typeof(float) ? typeof(double) : fieldType;
        }

        private static bool IsNumber(Type type)
        {
            return type == typeof(int) || type == typeof(double);
        }
    }
}
