/*
 * Walks a tree of property groups through the cached PropertyGroupLayout of each class: it creates
 * or deserializes child groups into their properties, reads script variables into input fields and
 * writes output fields back to script variables. Each traversal handles a group's own fields first
 * and then recurses through ChildGroups, which yields both single child groups and the items of
 * group lists. New child groups are created by reflection and given their parent before they are
 * initialized or deserialized. Errors carry the slash-separated path from GetGroupPath so that a
 * message points at the group concerned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LightJson;
using RALNOFEN.Parameters.Exceptions;
using RALNOFEN.Scripting;

namespace RALNOFEN.Parameters
{
    public static class PropertyGroupExtensions
    {
        // The titles of the groups from the outermost one down to this one, for messages
        public static string GetGroupPath(this IPropertyGroup group)
        {
            var titles = new List<string>();
            for (IPropertyGroup current = group; current != null; current = current.GetParent())
            {
                string title = current.ItemTitle;
                // An empty item title falls back to the class's choice title, group title or name:
                // a root with item title Battery holding an untitled child whose choice title is
                // Sweep gives "Battery/Sweep".
                titles.Add(string.IsNullOrEmpty(title) ? PropertyGroupLayout.Title(current.GetType()) : title);
            }
            // Titles are gathered from this group upward, so reversing puts the outermost group
            // first.
            titles.Reverse();
            return string.Join("/", titles);
        }

        // Puts a new group of the default (first) choice, with default values, in the group property
        public static IPropertyGroup ConstructNewInternalPropertyGroup(this IPropertyGroup group, PropertyInfo property)
        {
            // Without an AppendSelection attribute, the only choice is the property's declared
            // type.
            IPropertyGroup child = NewGroup(group, Choices(property)[0]);
            child.InitializeProperties();
            child.BuildPartialPropertyGroup();
            // The property is set only after initialization and building; if either step throws,
            // the property keeps its old value.
            property.SetValue(group, child);
            return child;
        }

        // Puts in the group property the group that data describes (data as Internal_GetSerializedData gives it)
        public static IPropertyGroup DeserializeInternalPropertyGroup(this IPropertyGroup group, PropertyInfo property, JsonObject data)
        {
            IPropertyGroup child = CreateGroup(group, Choices(property), data);
            property.SetValue(group, child);
            return child;
        }

        // Sets each input whose [DisplayInputFieldKey] names a script variable to the value of that variable
        public static void InitializeParameters(this IPropertyGroup group, GlobalRuntimeContext scriptContext)
        {
            PropertyGroupLayout layout = PropertyGroupLayout.Of(group.GetType());
            foreach (PropertyGroupLayout.Field field in layout.Inputs)
            {
                string variable = field.KeyProperty?.GetValue(group) as string;
                // A blank or whitespace-only name, or the absence of a key property, leaves the
                // field at its current value.
                if (string.IsNullOrWhiteSpace(variable))
                {
                    continue;
                }
                object value = scriptContext.GetRawValue(variable);
                try
                {
                    // Only invalid-cast, format, overflow and argument errors from this step are
                    // turned into KeyMismatchException with the field key and group path; any
                    // other exception passes through unchanged.
                    field.Property.SetValue(group, ParameterValues.Convert(value, field.Property.PropertyType));
                }
                catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
                {
                    throw new KeyMismatchException(
                        $"variable \"{variable}\" holds {value ?? "null"}, which is not a {field.Property.PropertyType.Name}",
                        field.Key, group.GetGroupPath());
                }
            }
            // Children are filled after this group's own inputs, so the tree is visited depth
            // first, parents before children.
            foreach (IPropertyGroup child in ChildGroups(group))
            {
                child.InitializeParameters(scriptContext);
            }
        }

        // Writes each output to the script variable that its [DisplayOutputFieldKey] names
        public static void PopulateScriptContextOutputs(this IPropertyGroup group, GlobalRuntimeContext scriptContext)
        {
            PropertyGroupLayout layout = PropertyGroupLayout.Of(group.GetType());
            foreach (PropertyGroupLayout.Field field in layout.Outputs)
            {
                string variable = field.KeyProperty?.GetValue(group) as string;
                if (!string.IsNullOrWhiteSpace(variable))
                {
                    // The declared property type is passed, not the runtime type of the value.
                    scriptContext.AddOrSetValue(variable, field.Property.PropertyType, field.Property.GetValue(group));
                }
            }
            foreach (IPropertyGroup child in ChildGroups(group))
            {
                child.PopulateScriptContextOutputs(scriptContext);
            }
        }

        internal static IEnumerable<IPropertyGroup> ChildGroups(IPropertyGroup group)
        {
            // Lazy iterator: property values are read as the caller enumerates, in the order of
            // the layout's Children.
            foreach (PropertyGroupLayout.Child child in PropertyGroupLayout.Of(group.GetType()).Children)
            {
                object value = child.Property.GetValue(group);
                // Null properties and values of other types are skipped, as are list items that
                // are not groups.
                if (value is IPropertyGroup childGroup)
                {
                    yield return childGroup;
                }
                else if (value is IList list)
                {
                    foreach (IPropertyGroup item in list.OfType<IPropertyGroup>())
                    {
                        yield return item;
                    }
                }
            }
        }

        internal static IPropertyGroup CreateGroup(IPropertyGroup parent, Type[] choices, JsonObject data)
        {
            if (data == null)
            {
                throw new ParameterizedCompositionException("A group is missing its data", parent.GetGroupPath());
            }
            // A missing type key is accepted only when there is exactly one choice; with several
            // choices a null key matches no type and leads to the unknown-choice error.
            string key = data[CommonPropertyGroup.TypeKey].AsString;
            Type type = key == null && choices.Length == 1 ? choices[0] : PropertyGroupLayout.FindChoice(choices, key);
            if (type == null)
            {
                // The message lists the saved keys of the choices, e.g. classes keyed Sine and
                // Ramp give "expected one of Sine, Ramp".
                throw new ParameterizedCompositionException(
                    $"Unknown choice \"{key}\": expected one of {string.Join(", ", choices.Select(PropertyGroupLayout.ChoiceKey))}",
                    parent.GetGroupPath());
            }
            IPropertyGroup child = NewGroup(parent, type);
            // The parent is already set here, so any GetGroupPath called on the child during
            // deserialization includes its owners.
            child.Deserialize(data);
            return child;
        }

        private static IPropertyGroup NewGroup(IPropertyGroup parent, Type type)
        {
            // The true argument lets a non-public parameterless constructor be used.
            var child = (IPropertyGroup)Activator.CreateInstance(type, true);
            child.SetParent(parent);
            return child;
        }

        private static Type[] Choices(PropertyInfo property)
        {
            return property.GetCustomAttribute<AppendSelectionAttribute>()?.Choices ?? new[] { property.PropertyType };
        }
    }
}
