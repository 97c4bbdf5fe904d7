using System;

namespace RALNOFEN.Parameters
{
    public enum ChoiceRenderingModifier
    {
        None = 0,
        NONE = None,
        Default,
        Colored
    }

    // Title of a class when offered as one choice of a group; the serialization key names the choice in saved data
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class PropertyChoiceTitleAttribute : Attribute
    {
        public string Title { get; }
        public string SerializationKey { get; }
        public ChoiceRenderingModifier RenderingModifier { get; }

        public PropertyChoiceTitleAttribute(string title, string serializationKey = "",
            ChoiceRenderingModifier renderingModifier = ChoiceRenderingModifier.Default)
        {
            Title = title;
            SerializationKey = serializationKey;
            RenderingModifier = renderingModifier;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class PropertyChoiceInfoAttribute : Attribute
    {
        public string Info { get; }

        public PropertyChoiceInfoAttribute(string info)
        {
            Info = info;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class PropertyGroupTitleAttribute : Attribute
    {
        public string Title { get; }
        public string SerializationKey { get; }

        public PropertyGroupTitleAttribute(string title, string serializationKey = "")
        {
            Title = title;
            SerializationKey = serializationKey;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class PropertyGroupInfoAttribute : Attribute
    {
        public string Info { get; }

        public PropertyGroupInfoAttribute(string info)
        {
            Info = info;
        }
    }

    // The string property holds the title of this group as an item of a list, saved under the key
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PropertyGroupItemTitleAttribute : Attribute
    {
        public string Key { get; }

        public PropertyGroupItemTitleAttribute(string key)
        {
            Key = key;
        }
    }

    // The List<T> property holds any number of groups, of the types that AppendAddition names
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PropertyGroupListAttribute : Attribute
    {
        public string Title { get; }
        public bool Removable { get; }

        public PropertyGroupListAttribute(string title, bool removable)
        {
            Title = title;
            Removable = removable;
        }
    }

    // The group property holds one of these types; the first is the default
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class AppendSelectionAttribute : Attribute
    {
        public Type[] Choices { get; }

        public AppendSelectionAttribute(params Type[] choices)
        {
            Choices = choices;
        }
    }

    // The types that can be added to a PropertyGroupList
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class AppendAdditionAttribute : Attribute
    {
        public Type[] Additions { get; }

        public AppendAdditionAttribute(params Type[] additions)
        {
            Additions = additions;
        }
    }

    // Position of the property among the fields of its group, in place of its declaration order
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class OverrideDefaultOrderingAttribute : Attribute
    {
        public int Order { get; }

        public OverrideDefaultOrderingAttribute(int order)
        {
            Order = order;
        }
    }
}
