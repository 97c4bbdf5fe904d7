/*
 * Builds a UI form in edit mode from the public fields of a model type, run from the component's
 * context menu. GenerateFormExec first resolves typeName and creates empty lookup tables. It then
 * calls the overridable Setup, where subclasses register constructors by field name before the
 * base registers text constructors by type. Finally, GenerateForm clears the children and adds one
 * input per writable instance field. Each field is looked up by name first, then by exact type,
 * and a field matching neither throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.StaticFormGeneration
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UITable))]
    [RequireComponent(typeof(LANRATIX.ACE.LocalAdmin.Forms.AdminForm))]
    public class PanelFormGenerator : BaseComponent
    {


        /// <summary>
        /// Resolved with Type.GetType, so a type outside this assembly needs its assembly-qualified
        /// name; an empty value throws before anything is built.
        /// </summary>
        [SerializeField]
        protected string typeName;
        protected System.Type modelType;
        protected UITable table;

        protected  Dictionary<System.Type, InputConstructor> inputConstructorsForType;
        protected  Dictionary<string, InputConstructor> inputConstructorsForFieldName;

        /// <summary>
        /// Runs before every generation, so entries from an earlier run are dropped and Setup can
        /// register them again without tripping the duplicate checks.
        /// </summary>
        private void PreSetup()
        {
            if (typeName == null || typeName.Length == 0)
            {
                throw new Exception("typeName not set");
            }

            // Passing true makes an unknown name throw instead of leaving modelType null.
            modelType = Type.GetType(typeName, true);
            inputConstructorsForType = new Dictionary<Type,InputConstructor>(10);
            inputConstructorsForFieldName = new Dictionary<string, InputConstructor>(10);
        }

        protected virtual void Setup()
        {
            TextInputConstructor textInputConstructor = new TextInputConstructor();

            AddFieldConstructorForType(typeof(string), textInputConstructor);
            AddFieldConstructorForType(typeof(float), textInputConstructor);
            AddFieldConstructorForType(typeof(double), textInputConstructor);
            AddFieldConstructorForType(typeof(int), textInputConstructor);
        }

        /// <summary>
        /// Registering the same type twice throws, which is why PreSetup must reset the table
        /// before each Setup.
        /// </summary>
        protected void AddFieldConstructorForType(System.Type type, InputConstructor inputConstructor)
        {
            if (!this.inputConstructorsForType.ContainsKey(type))
            {
                this.inputConstructorsForType.Add(type, inputConstructor);
            }
            else
            {
                throw new Exception(string.Format("{0} is already defined for Type {1}", inputConstructorsForType[type], type.Name));
            }
        }

        /// <summary>
        /// Follows the same duplicate rule as types; names are compared case-sensitively with
        /// FieldInfo.Name.
        /// </summary>
        protected void AddFieldConstructorForName(string fieldName, InputConstructor inputConstructor)
        {
            if (!inputConstructorsForFieldName.ContainsKey(fieldName))
            {
                inputConstructorsForFieldName.Add(fieldName, inputConstructor);
            }
            else
            {
                throw new Exception(string.Format("{0} is already defined for field name {1}", inputConstructorsForFieldName[fieldName], fieldName));
            }
        }

        [ContextMenu("Generate Form")]
        protected void GenerateFormExec()
        {
            PreSetup();
            Setup();
            GenerateForm();
        }

        protected void GenerateForm()
        {
            if (modelType == null)
            {
                throw new Exception("modelType not defined");
            }

            table = GetComponent<UITable>();

            // Existing children are destroyed first, so running generation again replaces the form
            // instead of appending to it.
            NGUITools.DestroyChildren(transform);

            // GetFields returns public fields only; static and readonly ones are then skipped, and
            // properties are not included.
            FieldInfo[] fields = modelType.GetFields();
            foreach (FieldInfo field in fields)
            {
                if (!field.IsStatic && !field.IsInitOnly)
                {
                    AddFieldInput(field);
                }
            }

            // Lays out the new rows immediately and flags the table to reposition again.
            table.Reposition();
            table.repositionNow = true;
        }

        /// <summary>
        /// Types must match exactly, so a bool, an enum or any unregistered type throws unless the
        /// field's name has an entry.
        /// </summary>
        void AddFieldInput(FieldInfo field)
        {


            InputConstructor inputConstructor;
            if (inputConstructorsForFieldName.ContainsKey(field.Name))
            {
                inputConstructor = inputConstructorsForFieldName[field.Name];
            }
            else if (inputConstructorsForType.ContainsKey(field.FieldType))
            {
                inputConstructor = inputConstructorsForType[field.FieldType];
            }
            else
            {
                throw new Exception(string.Format("InputConstructor not found for field {0} of type {1}", field.Name, field.FieldType.Name));
            }

            // Invisible constructors create nothing, so hidden fields leave no row in the table.
            if (inputConstructor.isVisible)
            {
                GameObject fieldInputPrefab = inputConstructor.GetPrefab();

                if (fieldInputPrefab == null)
                {
                    throw new Exception("Prefab from inputConstructor is null");
                }

                GameObject fieldInput = NGUITools.AddChild(gameObject, fieldInputPrefab);
                
                // Because of the ref parameter, the setup delegate may replace the instance; the
                // linker is added to whatever object it leaves in fieldInput.
                inputConstructor.SetupFieldInput(field, ref fieldInput);

                // The linker records the model field name on the input object.
                Forms.InputFieldLinker inputFieldLinker = fieldInput.AddComponent< LANRATIX.ACE.LocalAdmin.Forms.InputFieldLinker>();
                inputFieldLinker.fieldName = field.Name;

                // Each widget is placed one above its parent widget, with a floor of 1005. A
                // parent at depth 3 gives 1005, and a parent at 1010 gives 1011.
                UIWidget[] widgets = fieldInput.GetComponentsInChildren<UIWidget>();
                foreach (UIWidget widget in widgets)
                {
                    UIWidget parentWidget = widget.transform.parent.GetComponent<UIWidget>();
                    int depth = (parentWidget.depth < 1005 ?
                        1005 :  (parentWidget.depth + 1 ));

                    widget.depth = depth;
                }
            }
        }
    }
}
