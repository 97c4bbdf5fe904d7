/*
 * Keeps a UIToggle in step with a sibling text input that stores "enable" or "disable". On enable
 * it checks every frame until the InputTxt label holds one of those words, then sets the toggle to
 * match. Only after that does OnToggleChanged write the toggle state back into the input.
 */
using System.Collections;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.Forms
{
    public class ToggleInput : Core.BaseComponent
    {
        private const string _keyEnable = "enable";

        private const string _keyDisable = "disable";

        private UILabel _uiInputText;

        private UIToggle _uiToggle;

        /// <summary>
        /// Stays false until the label holds a known word, so toggle changes before then leave the
        /// input alone.
        /// </summary>
        private bool _initiated;

        protected override void Awake()
        {
            _uiToggle = GetComponent<UIToggle>();
        }

        protected override void OnEnable()
        {
            _uiInputText = transform.parent.Find("InputTxt").GetComponent<UILabel>();
            if (_uiInputText == null)
            {
                throw new System.NullReferenceException("_uiInputText not found.");
            }

            StartCoroutine(LoadGameDefState());
        }

        public void OnToggleChanged(UIInput uiInput)
        {
            if (_initiated)
            {
                if (_uiToggle.value)
                {
                    uiInput.Set(_keyEnable, true);
                }
                else
                {
                    uiInput.Set(_keyDisable, true);
                }
            }
        }

        private IEnumerator LoadGameDefState()
        {
            while (true)
            {
                // Any other text, including an empty label, means waiting another frame.
                if(string.Equals(_uiInputText.text, _keyEnable) || string.Equals(_uiInputText.text, _keyDisable))
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            _initiated = true;

            // Only the exact text "enable" turns the toggle on; "disable" turns it off.
            if(_uiInputText.text == _keyEnable)
            {
                _uiToggle.value = true;
            } else
            {
                _uiToggle.value = false;
            }
        }
    }
}
