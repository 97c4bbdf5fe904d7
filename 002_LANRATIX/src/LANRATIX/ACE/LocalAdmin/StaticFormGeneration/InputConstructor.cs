/*
 * Describes how one model field becomes a form input. GetPrefab supplies the prefab to
 * instantiate, SetupFieldInput configures the instance for that field, and when isVisible is false
 * the generator builds nothing for the field.
 */
using System.Reflection;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.StaticFormGeneration
{
    public class InputConstructor
    {
        public delegate GameObject Prefab();
        public delegate void DefaultValueSet(GameObject fieldInput);
        public delegate void FieldSetup(FieldInfo field, ref GameObject fieldInput);

        public bool isVisible = true;

        public static Prefab GenPrefabFromResource(string resourcePath)
        {
            return delegate {
                return Resources.Load<GameObject>(resourcePath);
            };
        }

        public Prefab GetPrefab;
        public FieldSetup SetupFieldInput;
        /// <summary>
        /// Shared by every generator that hides fields; it has no prefab or setup delegate, since
        /// neither is called for invisible entries.
        /// </summary>
        public static InputConstructor InvisibleInput = new InputConstructor()
        {
            isVisible = false
        };
    }
}
