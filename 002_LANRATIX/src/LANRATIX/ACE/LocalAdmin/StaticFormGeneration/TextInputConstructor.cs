/*
 * Builds text field inputs from a prefab loaded from Resources and configures each one for its
 * field. The label comes from a name-to-label delegate, the input kind from the field's type, and
 * the read-only state from textIsReadOnly. One instance can serve many fields because all
 * per-field data is read from the FieldInfo during setup.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.StaticFormGeneration
{
    public class TextInputConstructor : InputConstructor
    {
        public delegate string FieldNameToLabel(string name);

        public bool textIsReadOnly = false;
        protected Dictionary<System.Type, LANRATIX.ACE.LocalAdmin.Forms.TextInputComp.InputTypes> TextInput_inputTypeMaps;

        FieldNameToLabel fieldNameToLabel;

        /// <summary>
        /// The camel-case labeller is assigned first and replaced only when a delegate is passed,
        /// so null keeps the default.
        /// </summary>
        public TextInputConstructor( FieldNameToLabel fieldNameToLabel = null)
        {
            TextInput_inputTypeMaps = new Dictionary<Type, LANRATIX.ACE.LocalAdmin.Forms.TextInputComp.InputTypes>(4);
            TextInput_inputTypeMaps.Add(typeof(string), LANRATIX.ACE.LocalAdmin.Forms.TextInputComp.InputTypes.Text);
            TextInput_inputTypeMaps.Add(typeof(float), LANRATIX.ACE.LocalAdmin.Forms.TextInputComp.InputTypes.Number);
            TextInput_inputTypeMaps.Add(typeof(double), LANRATIX.ACE.LocalAdmin.Forms.TextInputComp.InputTypes.Number);
            TextInput_inputTypeMaps.Add(typeof(int), LANRATIX.ACE.LocalAdmin.Forms.TextInputComp.InputTypes.Integer);

            this.fieldNameToLabel = TextInputConstructor._FieldNameToLabelDelegate;

            GetPrefab = InputConstructor.GenPrefabFromResource("LocalAdmin/Forms/TextField");
            // Filling the base delegates here gives a ready-to-use constructor without further
            // wiring.
            SetupFieldInput = new InputConstructor.FieldSetup(SetupTextFieldInput);

            if (fieldNameToLabel != null)
            {
                this.fieldNameToLabel = fieldNameToLabel;
            }
        }

        protected void SetupTextFieldInput(FieldInfo field, ref GameObject fieldInput)
        {
            LANRATIX.ACE.LocalAdmin.Forms.TextInputComp txtInput = fieldInput.GetComponent<LANRATIX.ACE.LocalAdmin.Forms.TextInputComp>();

            txtInput.SetLabel(fieldNameToLabel(field.Name));

            // A field type missing from the map is logged with the field's name, then the
            // exception is rethrown, which stops form generation.
            try
            {
                txtInput.SetInputType(TextInput_inputTypeMaps[field.FieldType]);
            }
            catch (System.Collections.Generic.KeyNotFoundException e)
            {
                Debug.LogErrorFormat("TextInput can't handle type {0}. Field: {1}", field.FieldType.Name, field.Name);
                throw e;
            }

            // Read when each input is set up, so a change to textIsReadOnly applies to inputs
            // built afterwards.
            txtInput.SetReadOnly(textIsReadOnly);
        }

        /// <summary>
        /// Inserts a space before each capital that is not at the start of a word, lowercases
        /// everything, then capitalizes the first letter. For example, "createdAt" becomes "Created
        /// at" and "TimesFinishedGame" becomes "Times finished game".
        /// </summary>
        protected static string _FieldNameToLabelDelegate(string name)
        {
            string phrase = Regex.Replace(name, "(\\B[A-Z])", " $1").ToLower();
            return Char.ToUpper(phrase[0]) + phrase.Substring(1);
        }
    }
}
