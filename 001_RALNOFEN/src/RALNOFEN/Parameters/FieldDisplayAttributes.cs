/*
 * Declares the class attributes that give each input or output field its label, default value,
 * limits, units or choice list, matched to the field by key. Each subclass keeps a typed default
 * and returns it boxed through DefaultValue. Where one parameter has several spellings, the
 * constructor picks a single value by a fixed precedence, so each attribute ends up with one
 * default, one minimum, one maximum and one units string.
 */
using System;

namespace RALNOFEN.Parameters
{
    // Class attributes describing how the field with the same key is shown and what its default value is.
    // Callers spell some parameters in several ways (min/minValue/minimumValue...): each spelling is a parameter.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public abstract class FieldDisplayAttribute : Attribute
    {
        /// <summary>
        /// Pairs the attribute with the property whose DisplayInputField or OutputField carries the
        /// same key; nothing here checks that such a property exists.
        /// </summary>
        public string Key { get; }
        public string Label { get; }
        /// <summary>
        /// Typed as object so callers can read any field's default without knowing its type.
        /// </summary>
        public abstract object DefaultValue { get; }

        protected FieldDisplayAttribute(string key, string label)
        {
            Key = key;
            Label = label;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class BoolDisplayAttribute : FieldDisplayAttribute
    {
        private readonly bool defaultValue;
        public override object DefaultValue => defaultValue;

        public BoolDisplayAttribute(string key, string displayName, bool defaultValue = false)
            : base(key, displayName)
        {
            this.defaultValue = defaultValue;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class IntFieldDisplayAttribute : FieldDisplayAttribute
    {
        private readonly int defaultValue;
        public override object DefaultValue => defaultValue;
        public int MinValue { get; }
        public int MaxValue { get; }
        public string Units { get; }

        /// <summary>
        /// The long spellings win whenever they differ from their sentinel defaults: minValue: 0
        /// alone gives MinValue 0, while minValue: 0 with minimumValue: 5 gives 5. Passing
        /// int.MinValue or int.MaxValue as the long spelling counts as not given.
        /// </summary>
        public IntFieldDisplayAttribute(string key, string label, int defaultValue = 0,
            int minValue = int.MinValue, int maxValue = int.MaxValue, string units = "",
            int minimumValue = int.MinValue, int maximumValue = int.MaxValue)
            : base(key, label)
        {
            this.defaultValue = defaultValue;
            MinValue = minimumValue != int.MinValue ? minimumValue : minValue;
            MaxValue = maximumValue != int.MaxValue ? maximumValue : maxValue;
            // A null units argument becomes an empty string, so Units is never null.
            Units = units ?? "";
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class DoubleFieldDisplayAttribute : FieldDisplayAttribute
    {
        private readonly double defaultValue;
        public override object DefaultValue => defaultValue;
        public double MinValue { get; }
        public double MaxValue { get; }
        public string Units { get; }

        public DoubleFieldDisplayAttribute(string key, string label, double defaultValue = 0.0,
            double min = double.MinValue, double max = double.MaxValue, string units = "",
            string suffix = null, string unit = null, string valueUnits = null,
            double minimumValue = double.MinValue, double maximumValue = double.MaxValue,
            double initialValue = double.NaN)
            : base(key, label)
        {
            // NaN marks initialValue as not given: defaultValue: 1.0 alone gives 1.0, and adding
            // initialValue: 2.5 gives 2.5.
            this.defaultValue = double.IsNaN(initialValue) ? defaultValue : initialValue;
            // Same precedence as the int attribute: min: 1 gives MinValue 1, and min: 1 with
            // minimumValue: 3 gives 3.
            MinValue = minimumValue != double.MinValue ? minimumValue : min;
            MaxValue = maximumValue != double.MaxValue ? maximumValue : max;
            // The first non-null spelling wins in this order, so unit: "V" with units: "mV" gives
            // "V"; with every spelling null the result is an empty string.
            Units = suffix ?? unit ?? valueUnits ?? units ?? "";
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class StringFieldDisplayAttribute : FieldDisplayAttribute
    {
        private readonly string defaultValue;
        public override object DefaultValue => defaultValue;

        public StringFieldDisplayAttribute(string key, string label, string defaultValue = "")
            : base(key, label)
        {
            // A null default becomes an empty string, so DefaultValue is never null for string
            // fields.
            this.defaultValue = defaultValue ?? "";
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class MultiLineStringFieldDisplayAttribute : StringFieldDisplayAttribute
    {
        /// <summary>
        /// Keys, label and default behave exactly as for StringFieldDisplay; only the attribute
        /// type differs.
        /// </summary>
        public MultiLineStringFieldDisplayAttribute(string key, string label, string defaultValue = "")
            : base(key, label, defaultValue)
        {
        }
    }

    // An enum field chosen from the list that the named static method of the class returns (List<ValueNamePair>)
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class EnumDropdownDisplayAttribute : FieldDisplayAttribute
    {
        /// <summary>
        /// Held as an int, which matches InputRectificationContainer reading enum fields from int
        /// variables.
        /// </summary>
        private readonly int defaultValue;
        public override object DefaultValue => defaultValue;
        public string ListFunction { get; }

        public EnumDropdownDisplayAttribute(string key, string label, int defaultValue = 0,
            string listFunction = null, string choiceListGenerator = null)
            : base(key, label)
        {
            this.defaultValue = defaultValue;
            // choiceListGenerator takes precedence over listFunction; when neither is given,
            // ListFunction is null.
            ListFunction = choiceListGenerator ?? listFunction;
        }
    }

    // A string field chosen from the list that the named static method of the class returns (List<string>)
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class StringDropdownDisplayAttribute : FieldDisplayAttribute
    {
        /// <summary>
        /// Always an empty string; this attribute has no way to set another default.
        /// </summary>
        public override object DefaultValue => "";
        public string ChoiceListGenerator { get; }

        public StringDropdownDisplayAttribute(string key, string label, string choiceListGenerator)
            : base(key, label)
        {
            ChoiceListGenerator = choiceListGenerator;
        }
    }
}
