/*
 * Extends a key binding so that, besides the inherited keyCode, every entry in KeyCodes is tested
 * each frame. An internal flag gates all testing. It is switched on by EnableKeyBinding and
 * OnEnable, off by DisableKeyBinding, and follows the OnEnableChange event of a BasicButton on the
 * same object. For press-and-click bindings, a key down raises a press, and the next key up after
 * a press raises a release and a click. With _autoEnableCollider set, the BoxCollider is turned on
 * while a key event is handled and off on frames without one.
 */
using UnityEngine;

#pragma warning disable 0219 // variable assigned but not used.

using LANRATIX.ACE.UI;

namespace LANRATIX.ACE.Utilities
{
    /// <summary>
    /// Add support for more that one keycode binding
    /// </summary>
    public class UIKeyBindingExtended : UIKeyBinding
    {
        [SerializeField] private bool _autoEnableCollider = false;

        public bool AutoEnableCollider
        {
            set
            {
                _autoEnableCollider = value;
            }
        }

        public KeyCode [] KeyCodes;

        bool _press;
        bool _bindingEnable = false;

        /// <summary>
        /// Enable this particular binding
        /// </summary>
        public void EnableKeyBinding()
        {
            _bindingEnable = true;
        }

        /// <summary>
        /// Disable this particular binding
        /// </summary>
        public void DisableKeyBinding()
        {
            _bindingEnable = false;
        }

        protected override void Start()
        {
            if(GetComponent<BasicButton>() != null) {
                GetComponent<BasicButton>().OnEnableChange += OnEnableChange;
            }
        }

        protected override void Update()
        {
            if (!_bindingEnable) return;
            // No key is tested while a UI input has focus, so typing into a field does not trigger
            // bindings.
            if (UICamera.inputHasFocus) return;

            if (this.keyCode != KeyCode.None)
                TestKey(this.keyCode);

            if (KeyCodes.Length > 0) 
            {
                for (int i = 0; i < KeyCodes.Length; i++) 
                {
                    TestKey(KeyCodes[i]);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            EnableKeyBinding();

            if(GetComponent<BasicButton>() != null) {
                GetComponent<BasicButton>().OnEnableChange += OnEnableChange;
            }
        }

        protected override void OnDisable()
        {
            if(GetComponent<BasicButton>() != null) {
                GetComponent<BasicButton>().OnEnableChange -= OnEnableChange;
            }
        }

        void OnEnableChange(bool enable)
        {
            _bindingEnable = enable;    
        }

        void TestKey(KeyCode keyCode) 
        {
            // Every key is skipped unless the binding's modifier condition holds.
            if (keyCode == KeyCode.None || !IsModifierActive()) return;

            var keyDown = UICamera.GetKeyDown(keyCode);
            var keyUp = UICamera.GetKeyUp(keyCode);

            // _press records that a key went down here, so a key up is only treated as a click
            // when a press was seen first.
            if (keyDown) _press = true;

            if (action == Action.PressAndClick || action == Action.All)
            {
                // The collider is enabled before the checks and disabled again in the final
                // branch, so it stays on only for frames where a press or click is raised.
                if(_autoEnableCollider) GetComponent<BoxCollider>().enabled = true;

                if (keyDown)
                {
                    // The current touch and key are set before raising events so that handlers see
                    // the event as coming from this key, not from a pointer.
                    UICamera.currentTouchID = -1;
                    UICamera.currentKey = keyCode;
                    OnBindingPress(true);
                    return;
                }
                else if (_press && keyUp)
                {
                    UICamera.currentTouchID = -1;
                    UICamera.currentKey = keyCode;
                    OnBindingPress(false);
                    OnBindingClick();
                    return;
                }
                else { 
                    if(_autoEnableCollider) GetComponent<BoxCollider>().enabled = false;
                }
            }

            if (keyUp) _press = false;
        }
    }
}
