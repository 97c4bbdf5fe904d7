/*
 * Tags an input with the model field name that AdminForm binds it to.
 */
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.Forms
{
    public class InputFieldLinker : Core.BaseComponent
    {
        [SerializeField]
        public string fieldName;
    }
}
