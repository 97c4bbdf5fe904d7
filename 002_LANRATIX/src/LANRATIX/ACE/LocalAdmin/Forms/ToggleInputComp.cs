/*
 * Labelled on/off field for the local admin forms, offering a UIToggle through the same input
 * interface as the text field. Exec, called from Start, finds the Label and Toggle children,
 * applies the stored label and default value, and sets the read-only flag. In demo mode the flag
 * is forced on when _readOnlyInDemoMode is set. Values go in and come out as boxed booleans.
 */
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.Forms
{
    [ExecuteInEditMode]
    public class ToggleInputComp : BaseComponent, IInput
    {
        private UILabel _labelWidget;
        private UIToggle _valueWidget;

        [SerializeField]
        string _label;

        [SerializeField]
        bool _defaultValue = false;

        [SerializeField]
        bool _value = false;

        [SerializeField]
        bool _readOnly = false;
        
        [SerializeField]
        private bool _readOnlyInDemoMode = true;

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

            _valueWidget = transform.Find("Toggle").GetComponent<UIToggle>();

            SetDefaultValue(_defaultValue);
            
            // The demo-mode check comes after the default is applied, so the toggle still shows
            // its default value.
            if  (_readOnlyInDemoMode && GlobalConfig.DemoMode)
            {
                SetReadOnly(true);
                return;
            }
            
            SetReadOnly(_readOnly);
        }

        /// <summary>
        /// Only stores the flag; nothing here disables the toggle itself.
        /// </summary>
        internal void SetReadOnly(bool isReadOnly)
        {
            _readOnly = isReadOnly;
        }

        public void SetLabel(string label)
        {
            _label = label;
            if (_labelWidget != null)
            {
                _labelWidget.text = label;
            }
        }
        

        public void SetDefaultValue(object defaultValue)
        {
            // The value must be a bool; any other type throws InvalidCastException at this cast.
            _defaultValue = (bool)defaultValue;
            if (_valueWidget != null && defaultValue != null)
            {
                _valueWidget.value = _defaultValue;
            }
        }

        public object GetValue()
        {
            return _valueWidget.value;
        }

        public void Clear()
        {
            // Clearing turns the toggle off.
            _valueWidget.value = false;
        }

        public void SetValue(object value)
        {
            _value = (bool)value;
            // Unlike the other setters, this writes straight to the widget, so Exec must have run
            // first.
            _valueWidget.value = _value;
        }
    }
}
