using System;

namespace RALNOFEN.Parameters
{
    // The property holds the input value of the field with this key
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DisplayInputFieldAttribute : Attribute
    {
        public string Key { get; }

        public DisplayInputFieldAttribute(string key)
        {
            Key = key;
        }
    }

    // The string property names a script variable whose value, when set, replaces the input value of the field
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DisplayInputFieldKeyAttribute : Attribute
    {
        public string Key { get; }

        public DisplayInputFieldKeyAttribute(string key)
        {
            Key = key;
        }
    }

    // The property holds a result of the stage, written to the script variable named by the DisplayOutputFieldKey
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class OutputFieldAttribute : Attribute
    {
        public string Key { get; }

        public OutputFieldAttribute(string key)
        {
            Key = key;
        }
    }

    // The string property names the script variable that receives the output field with the same key
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DisplayOutputFieldKeyAttribute : Attribute
    {
        public string Key { get; }

        public DisplayOutputFieldKeyAttribute(string key)
        {
            Key = key;
        }
    }
}
