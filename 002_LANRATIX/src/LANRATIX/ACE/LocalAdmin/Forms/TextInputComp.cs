/*
 * Labelled text field for the local admin forms that turns its text into a typed value. The
 * setters store values in fields and apply them to the widgets only once those exist. Exec, called
 * from Start, finds the Label, Input and Input/InputTxt children, applies the stored label, input
 * type, default and value in that order, and then makes the field read-only. The input type sets
 * both the on-screen keyboard and the character validation. GetValue parses the text back into a
 * float, int or string to match.
 */
using System;
using System.Globalization;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.Models;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.Forms
{
    [ExecuteInEditMode]
    public class TextInputComp : BaseComponent, IInput
    {
        private UILabel _labelWidget;
        private UIInput _inputWidget;
        private UILabel _valueWidget;

        [SerializeField]
        string _label;

        [SerializeField]
        object _defaultValue = null;

        [SerializeField]
        object _value = null;

        [SerializeField]
        bool _readOnly = false;

        [SerializeField]
        InputTypes _inputType = InputTypes.Text;
        
        [SerializeField]
        private bool _readOnlyInDemoMode;
        
        protected override void Start()
        {
            base.Start();
            Exec();
        }

        public void Exec()
        {
            _labelWidget = transform.Find("Label").GetComponent<UILabel>();

            if (_label != null)
            {
                SetLabel(_label);
            }

            _inputWidget = transform.Find("Input").GetComponent<UIInput>();
            // The input type is applied before the values, so the widget's validation is already
            // set when they are written.
            SetInputType(_inputType);

            // This widget must be found before SetDefaultValue and SetValue, which write nothing
            // while it is null.
            _valueWidget = transform.Find("Input/InputTxt").GetComponent<UILabel>();

            SetDefaultValue(_defaultValue);

            SetValue(_value);
            
            // Exec always ends read-only, whatever _readOnly held before. Editing is re-enabled
            // through SetReadOnly(false).
            SetReadOnly(true);
        }

        internal void SetReadOnly(bool isReadOnly)
        {
            _readOnly = isReadOnly;
            if (_inputWidget != null)
            {
                // Read-only works by disabling the collider, so the field cannot be tapped but its
                // text can still be set from code.
                _inputWidget.GetComponent<Collider>().enabled = !_readOnly;
            }
        }

        public void SetLabel(string label)
        {
            _label = label;
            if (_labelWidget != null)
            {
                _labelWidget.text = label;
            }
        }

        /// <summary>
        /// Set the input type on the UIInput text box
        /// then set the validation regex for that input.
        /// </summary>
        /// <param name="inputType"></param>
        public void SetInputType(InputTypes inputType)
        {
            _inputType = inputType;

            if (_inputWidget == null)
            {
                return;
            }

            // Boolean falls to the default case, which leaves keyboard and validation unchanged.
            switch (inputType)
            {
                case InputTypes.Integer:
                    _inputWidget.keyboardType = UIInput.KeyboardType.NumberPad;
                    _inputWidget.validation = UIInput.Validation.Integer;
                    break;

                case InputTypes.Number:
                    _inputWidget.keyboardType = UIInput.KeyboardType.NumbersAndPunctuation;
                    _inputWidget.validation = UIInput.Validation.Float;
                    break;

                case InputTypes.Text:
                    _inputWidget.keyboardType = UIInput.KeyboardType.ASCIICapable;
                    _inputWidget.validation = UIInput.Validation.None;
                    break;

                default:
                    break;
            }
        }

        public void SetDefaultValue(object defaultValue)
        {
            _defaultValue = defaultValue;
            if (_valueWidget != null && defaultValue != null)
            {
                _valueWidget.text = defaultValue.ToString();
                // This default text is what shows while the field is empty.
                _inputWidget.defaultText = _valueWidget.text;
            }
        }

        public object GetValue()
        {
            // Empty text returns null rather than zero or an empty string.
            if (string.IsNullOrEmpty(_inputWidget.value))
            {
                return null;
            }

            switch(_inputType)
            {
                case InputTypes.Number:
                    // Parses with the invariant culture, so "3.5" reads the same on any locale and
                    // matches how SetValue writes numbers.
                    return Single.Parse(_inputWidget.value, CultureInfo.InvariantCulture);

                case InputTypes.Integer:
                    return int.Parse(_inputWidget.value);

                default:
                    return _inputWidget.value;
            }
        }

        public void Clear()
        {
            _inputWidget.value = "";
        }

        public void SetValue(object value)
        {
            _value = value;
            if (_valueWidget != null && value != null)
            {
                // For example, 3.5f is written as "3.5" on any locale, so GetValue with the Number
                // type reads back 3.5.
                _inputWidget.value = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public enum InputTypes
        {
            Text,
            Number,
            Integer,
            Boolean
        }
    }
}
