/*
 * On Start, immediately destroys the GameObject of the Canvas found under this object, so such a
 * Canvas must exist. The other members serve a WebGL text field: one adds a WebGLInput to the
 * InputField unless it already has one, one writes text into the NGUI UIInput, and OnDestroy
 * clears the InputField's listeners before the base cleanup.
 */
using LANRATIX.ACE.Core;
using UnityEngine;
using UnityEngine.UI;

namespace LANRATIX.ACE.UI
{
    public class WebInputPID : BaseComponent
    {
        private UIInput _userIdUIinput;
        private UILabel _uiLabel;
        private InputField _inputField;

        protected override void Start()
        {
            base.Start();

            DestroyImmediate(GetComponentInChildren<Canvas>().gameObject);
        }

        void CreateWebGlInput()
        {
            var previousComponent = _inputField.GetComponent<WebGLSupport.WebGLInput>();
            if (previousComponent != null)
                return;

            DebugX.Log("Creating WebGlInput");
            _inputField.gameObject.AddComponent(typeof(WebGLSupport.WebGLInput));
        }
        
        private void CopyText(string text)
        {
            _userIdUIinput.value = text;
        }
        
        protected override void OnDestroy()
        {
            if (_inputField != null)
            {
                _inputField.onValueChanged.RemoveAllListeners();
                _inputField.onEndEdit.RemoveAllListeners();
            }
            
            base.OnDestroy();
        }
    }
}
