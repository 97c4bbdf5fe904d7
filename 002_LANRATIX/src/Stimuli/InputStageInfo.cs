/*
 * A stage that asks for the values of named variables, and an element type that pairs each
 * variable's name with the type of its value. During rectification the stage adds an element for
 * every variable still unsatisfied. It also removes the keys of all its elements from the
 * rectifier's unsatisfied set before passing the rectifier on, so later stages see those variables
 * as written. An element stores its type as a System.Type, and ValueType translates that type to
 * and from the enum through a parallel table.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Stimuli
{
    // Asks for the values of script variables (InputPanelUI shows one field per element)
    [PropertyChoiceTitle("Input", "Input")]
    [PropertyChoiceInfo("Asks for the values of variables.")]
    [StringFieldDisplay("HeaderText", "Header", "Input")]
    [MultiLineStringFieldDisplay("BodyText", "Body", "")]
    public class InputStageInfo : BatteryStageInfo
    {
        [DisplayInputField("HeaderText")]
        public string HeaderText { get; set; }

        [DisplayInputField("BodyText")]
        public string BodyText { get; set; }

        [PropertyGroupList("Elements", removable: true)]
        public List<InputStageElement> Elements { get; set; }

        public override string DisplayStageTypeText => "Input";
        public override string DisplayText => HeaderText;
        public override string DisplayName => HeaderText;

        public InputStageInfo()
        {
        }

        /// <summary>
        /// InitializeProperties runs before the two assignments, so the header and body given here
        /// are the values the stage keeps.
        /// </summary>
        public InputStageInfo(string headerText, string bodyText)
        {
            ((IPropertyGroup)this).InitializeProperties();
            HeaderText = headerText;
            BodyText = bodyText;
        }

        // Adds a field for each variable that the battery reads before any stage writes it
        public void HandleUnsatisfiedVariables(InputRectificationContainer rectifier)
        {
            // Each unsatisfied variable becomes an element whose label and key are both the
            // variable's name. For example, a variable "gain" of type double gives label "gain",
            // key "gain", ValueType Double. The rectifier's set itself is left unchanged here.
            foreach (KeyValuePair<string, Type> variable in rectifier.unsatisfiedVariables)
            {
                var element = new InputStageElement(variable.Key, variable.Key, variable.Value);
                // Links the element to this stage before it joins the list.
                element.SetParent(this);
                Elements.Add(element);
            }
        }

        // The variables that this stage asks for are written by it
        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            // A null Elements list is treated as empty, so the rectifier is passed on untouched.
            foreach (InputStageElement element in Elements ?? new List<InputStageElement>())
            {
                // Done before calling base, so whatever base does already sees these keys as
                // satisfied.
                rectifier.unsatisfiedVariables.Remove(element.Key);
            }
            base.UpdateStateVarRectifier(rectifier);
        }
    }

    /// <summary>
    /// The order must match the valueTypes table, because ValueType casts between enum values and
    /// table indexes (Bool 0 is bool, and so on up to DoubleList 4, which is List&lt;double&gt;).
    /// </summary>
    public enum InputValueType
    {
        Bool,
        Int,
        Double,
        String,
        DoubleList
    }

    // One variable that an InputStageInfo asks for: its label, its name and the type of its value
    [PropertyGroupTitle("Input Element")]
    [StringFieldDisplay("LabelText", "Label", "")]
    [StringFieldDisplay("Key", "Variable", "")]
    [EnumDropdownDisplay("ValueType", "Type", (int)InputValueType.Double, nameof(GetValueTypes))]
    public class InputStageElement : CommonPropertyGroup
    {
        /// <summary>
        /// Indexed by InputValueType, so reordering either this table or the enum silently changes
        /// every element's type.
        /// </summary>
        private static readonly Type[] valueTypes = { typeof(bool), typeof(int), typeof(double), typeof(string), typeof(List<double>) };

        /// <summary>
        /// Defaults to double, matching the Double default of the dropdown attribute.
        /// </summary>
        public Type type = typeof(double);

        [DisplayInputField("LabelText")]
        public string LabelText { get; set; }

        [DisplayInputField("Key")]
        public string Key { get; set; }

        [DisplayInputField("ValueType")]
        public InputValueType ValueType
        {
            get
            {
                // A type not in the table, for example float passed in through the constructor,
                // gives index -1 and reads as Double, while the type field itself stays float
                // until ValueType is set.
                int index = Array.IndexOf(valueTypes, type);
                return index < 0 ? InputValueType.Double : (InputValueType)index;
            }
            set
            {
                // Rejects a cast value such as (InputValueType)7 with ArgumentOutOfRangeException
                // before it can index past the table.
                if (!Enum.IsDefined(typeof(InputValueType), value))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), $"Unknown input type {value}");
                }
                type = valueTypes[(int)value];
            }
        }

        public InputStageElement()
        {
        }

        /// <summary>
        /// The given type is stored as is and is not checked against the table.
        /// </summary>
        public InputStageElement(string labelText, string key, Type type)
        {
            LabelText = labelText;
            Key = key;
            this.type = type;
        }

        /// <summary>
        /// Dropdown entries for the ValueType field. Each value is the enum's integer and each name
        /// is the text the editor shows.
        /// </summary>
        public static List<ValueNamePair> GetValueTypes()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)InputValueType.Bool, "Boolean"),
                new ValueNamePair((int)InputValueType.Int, "Integer"),
                new ValueNamePair((int)InputValueType.Double, "Number"),
                new ValueNamePair((int)InputValueType.String, "Text"),
                new ValueNamePair((int)InputValueType.DoubleList, "List of Numbers")
            };
        }
    }
}
