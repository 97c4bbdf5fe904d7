/*
 * Reads a property-group class once by reflection and keeps the result as a layout that the
 * parameter code uses in place of repeated reflection. The layout holds the input and output
 * fields in display order, each paired with its FieldDisplay attribute and the string property
 * naming its script variable, and the child-group properties with the types they may hold, along
 * with the item-title property. Of builds a layout on the first request for a type and keeps it in
 * a static dictionary guarded by a lock. The static helpers map between choice types and the keys
 * and titles used in saved data and messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RALNOFEN.Parameters
{
    // The fields and child groups of a property-group class, read once from its attributes
    internal sealed class PropertyGroupLayout
    {
        internal sealed class Field
        {
            public PropertyInfo Property;
            public string Key;
            /// <summary>
            /// Null when the class carries no display attribute with this key.
            /// </summary>
            public FieldDisplayAttribute Display;
            // The string property that names a script variable for this field (may be null)
            public PropertyInfo KeyProperty;
        }

        internal sealed class Child
        {
            public PropertyInfo Property;
            /// <summary>
            /// The types that may be created in this property; for a single group, the first is the
            /// default.
            /// </summary>
            public Type[] Choices;
            // For a PropertyGroupList, the type of its items; null for a single group
            public Type ItemType;
        }

        /// <summary>
        /// Filled in the final display order computed in the constructor.
        /// </summary>
        public readonly List<Field> Inputs = new List<Field>();
        public readonly List<Field> Outputs = new List<Field>();
        public readonly List<Child> Children = new List<Child>();
        /// <summary>
        /// If several properties carry PropertyGroupItemTitle, the last one in display order is
        /// kept.
        /// </summary>
        public PropertyInfo ItemTitleProperty;
        public string ItemTitleKey;

        private static readonly Dictionary<Type, PropertyGroupLayout> layouts = new Dictionary<Type, PropertyGroupLayout>();

        public static PropertyGroupLayout Of(Type type)
        {
            // The layout is built while the lock is held, so concurrent first requests for a type
            // wait and then receive the same instance.
            lock (layouts)
            {
                if (!layouts.TryGetValue(type, out PropertyGroupLayout layout))
                {
                    layout = new PropertyGroupLayout(type);
                    layouts.Add(type, layout);
                }
                return layout;
            }
        }

        // The key under which a choice is saved: its PropertyChoiceTitle serialization key, or its class name
        public static string ChoiceKey(Type type)
        {
            // Read without inheritance, so a subclass without its own PropertyChoiceTitle is saved
            // under its class name rather than its base's key.
            var title = (PropertyChoiceTitleAttribute)Attribute.GetCustomAttribute(type, typeof(PropertyChoiceTitleAttribute), false);
            return string.IsNullOrEmpty(title?.SerializationKey) ? type.Name : title.SerializationKey;
        }

        public static Type FindChoice(Type[] choices, string key)
        {
            // Matches the saved key first, then the plain or full class name, so data that names a
            // class still resolves when the class has a serialization key. A null key matches
            // nothing.
            return choices.FirstOrDefault(t => ChoiceKey(t) == key)
                ?? choices.FirstOrDefault(t => t.Name == key || t.FullName == key);
        }

        public static string Title(Type type)
        {
            var choiceTitle = (PropertyChoiceTitleAttribute)Attribute.GetCustomAttribute(type, typeof(PropertyChoiceTitleAttribute), false);
            var groupTitle = (PropertyGroupTitleAttribute)Attribute.GetCustomAttribute(type, typeof(PropertyGroupTitleAttribute), false);
            // The choice title beats the group title, and both beat the class name.
            return choiceTitle?.Title ?? groupTitle?.Title ?? type.Name;
        }

        private PropertyGroupLayout(Type type)
        {
            var displays = new Dictionary<string, FieldDisplayAttribute>();
            foreach (FieldDisplayAttribute display in type.GetCustomAttributes(typeof(FieldDisplayAttribute), true))
            {
                // The first one wins: the class's own attributes come before those of its bases
                if (!displays.ContainsKey(display.Key))
                {
                    displays.Add(display.Key, display);
                }
            }

            // Base-class properties come first, then metadata order, and each gets a position
            // index; an OverrideDefaultOrdering value then replaces that index. For A, B, C at
            // indexes 0, 1, 2 with C given Order 0, the sort keys are 0, 1, 0, and the stable sort
            // yields A, C, B.
            List<PropertyInfo> properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0)
                .OrderBy(p => Depth(p.DeclaringType))
                .ThenBy(p => p.MetadataToken)
                .Select((p, index) => (p, index))
                .OrderBy(x => x.p.GetCustomAttribute<OverrideDefaultOrderingAttribute>()?.Order ?? x.index)
                .Select(x => x.p)
                .ToList();

            var inputKeys = new Dictionary<string, PropertyInfo>();
            var outputKeys = new Dictionary<string, PropertyInfo>();
            foreach (PropertyInfo property in properties)
            {
                var inputKey = property.GetCustomAttribute<DisplayInputFieldKeyAttribute>();
                if (inputKey != null)
                {
                    // If two properties give the same key, the later one in display order replaces
                    // the earlier.
                    inputKeys[inputKey.Key] = property;
                }
                var outputKey = property.GetCustomAttribute<DisplayOutputFieldKeyAttribute>();
                if (outputKey != null)
                {
                    outputKeys[outputKey.Key] = property;
                }
            }

            foreach (PropertyInfo property in properties)
            {
                var input = property.GetCustomAttribute<DisplayInputFieldAttribute>();
                var output = property.GetCustomAttribute<OutputFieldAttribute>();
                var itemTitle = property.GetCustomAttribute<PropertyGroupItemTitleAttribute>();
                var list = property.GetCustomAttribute<PropertyGroupListAttribute>();
                var selection = property.GetCustomAttribute<AppendSelectionAttribute>();

                // The checks form a precedence chain: a property with both DisplayInputField and
                // OutputField is only an input, and one that is a field never becomes a child
                // group.
                if (input != null)
                {
                    Inputs.Add(NewField(property, input.Key, displays, inputKeys));
                }
                else if (output != null)
                {
                    Outputs.Add(NewField(property, output.Key, displays, outputKeys));
                }
                else if (itemTitle != null)
                {
                    ItemTitleProperty = property;
                    ItemTitleKey = itemTitle.Key;
                }
                else if (list != null)
                {
                    // The item type is the first generic argument, e.g. Sweep for List<Sweep>;
                    // without AppendAddition it is the only type that can be added.
                    Type itemType = property.PropertyType.GetGenericArguments()[0];
                    Type[] additions = property.GetCustomAttribute<AppendAdditionAttribute>()?.Additions ?? new[] { itemType };
                    Children.Add(new Child { Property = property, Choices = additions, ItemType = itemType });
                }
                else if (selection != null)
                {
                    Children.Add(new Child { Property = property, Choices = selection.Choices });
                }
                else if (typeof(IPropertyGroup).IsAssignableFrom(property.PropertyType) && property.CanWrite
                    && !property.PropertyType.IsAbstract && !property.PropertyType.IsInterface)
                {
                    Children.Add(new Child { Property = property, Choices = new[] { property.PropertyType } });
                }
            }
        }

        private static Field NewField(PropertyInfo property, string key,
            Dictionary<string, FieldDisplayAttribute> displays, Dictionary<string, PropertyInfo> keyProperties)
        {
            // A missing display attribute or key property leaves that member null rather than
            // failing.
            displays.TryGetValue(key, out FieldDisplayAttribute display);
            keyProperties.TryGetValue(key, out PropertyInfo keyProperty);
            return new Field { Property = property, Key = key, Display = display, KeyProperty = keyProperty };
        }

        private static int Depth(Type type)
        {
            // Counts base types, so object has depth 0 and a class deriving from it has depth 1;
            // smaller depths sort first.
            int depth = 0;
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                depth++;
            }
            return depth;
        }
    }
}
