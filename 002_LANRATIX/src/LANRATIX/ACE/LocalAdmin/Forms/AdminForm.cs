/*
 * Binds UI inputs to the public fields of any model object by reflection. Awake pairs each
 * InputFieldLinker found under the form with the IInput on the same GameObject, keeping both
 * arrays in the same order. The hydrate methods copy model field values into the inputs, and
 * SetValuesToModel copies them back, matching each input to a field by its fieldName string.
 */
using System;
using System.Reflection;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.Forms
{
    public class AdminForm : BaseComponent
    {
        private InputFieldLinker[] _inputFields;
        private IInput[] _inputHandlers;

        protected override void Awake()
        {
            base.Awake();
            // This overload skips inactive children, so inputs on inactive objects are never
            // bound.
            _inputFields = GetComponentsInChildren<InputFieldLinker>();
            _inputHandlers = new IInput[_inputFields.Length];
            for (int i = 0; i < _inputFields.Length; i++)
            {
                _inputHandlers[i] = _inputFields[i].GetComponent<IInput>();
            }
        }

        public void HydrateDefaultValues(object model)
        {
            Type modelType = model.GetType();
            for (int i = 0; i < _inputFields.Length; i++)
            {
                InputFieldLinker input = _inputFields[i];
                IInput handler = _inputHandlers[i];
                // GetField(string) finds only public fields; a name with no match is skipped and
                // leaves that input untouched.
                FieldInfo fieldInfo = modelType.GetField(input.fieldName);
                if (fieldInfo == null)
                {
                    continue;
                    
                }
                
                    object value = fieldInfo.GetValue(model);
                handler.SetDefaultValue(value);
            }
        }

        public void HydrateNewValues(object model)
        {
            Type modelType = model.GetType();
            for (int i = 0; i < _inputFields.Length; i++)
            {
                InputFieldLinker input = _inputFields[i];
                IInput handler = _inputHandlers[i];
                FieldInfo fieldInfo = modelType.GetField(input.fieldName);
                if (fieldInfo == null)
                {
                    continue;
                }
                object value = fieldInfo.GetValue(model);
                handler.SetValue(value);
            }
        }

        public void SetValuesToModel(object model)
        {
            Type modelType = model.GetType();
            for (int i = 0; i < _inputFields.Length; i++)
            {
                InputFieldLinker inputLinker = _inputFields[i];
                IInput input = _inputHandlers[i];
                FieldInfo field = modelType.GetField(inputLinker.fieldName);
                // A null input value leaves the model field as it is. Any exception from reading
                // or assigning, such as a type mismatch or a name with no public field, is logged
                // as a warning and the loop moves on to the next input.
                try
                {
                    object modelValue = input.GetValue();
                    if (modelValue != null)
                    {
                        field.SetValue(model, modelValue);
                    }
                }
                catch (Exception)
                {
                    Debug.LogWarningFormat("Error parsing field {0}", inputLinker.fieldName);
                }
            }
        }

        public void ClearValues()
        {
            for (int i = 0; i < _inputFields.Length; i++)
            {
                _inputHandlers[i].Clear();
            }
        }
    }
}
