/*
 * Wraps an NGUI text input and its background sprite as a form field. It re-raises the input's
 * change notifications as a UnityEvent that carries this component, exposes the text value, and
 * shows or clears a localized error. Awake subscribes to the input's onChange and OnDestroy
 * unsubscribes. SetError tints the sprite and toggles a child named ErrorMessage.
 */
using System;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    [RequireComponent(typeof(UIInput))]
    [RequireComponent(typeof(UISprite))]
    public class InputHelperComp : BaseComponent
    {
        [Serializable]
        public class InputEvent : UnityEngine.Events.UnityEvent<InputHelperComp>{}

        private readonly Color _errorColor = new Color(0.8f,0.2f,0f);

        private UIInput _uiInput;
        private UISprite _uiSprite;
		private I2.Loc.Localize _uiErrorMessageLocalize;

        public InputEvent OnChanged;

        /// <summary>
        /// Sprite color captured in Awake and restored whenever the error is cleared.
        /// </summary>
        private Color _originalSpriteColor;

        protected override void Awake()
        {
            base.Awake();

            _uiInput = GetComponent<UIInput>();
            _uiSprite = GetComponent<UISprite>();
            // Requires a direct child named ErrorMessage with a Localize component; if there is
            // none, Awake throws here.
            _uiErrorMessageLocalize = transform.Find("ErrorMessage").GetComponent<I2.Loc.Localize>();
            _originalSpriteColor = _uiSprite.color;
            
            EventDelegate.Add(_uiInput.onChange, OnInputChange);
            // Created when no event was serialized, so Invoke in OnInputChange always has a
            // target.
            if (OnChanged == null)
            {
                OnChanged = new InputEvent();
            }
            // The field starts with no error: original color, message hidden.
            SetError(null);
        }

        private void OnInputChange()
        {
            OnChanged.Invoke(this);
        }

        protected override void OnDestroy()
        {
            EventDelegate.Remove(_uiInput.onChange, OnInputChange);
            base.OnDestroy();
        }

        public string Value
        {
            get { return _uiInput.value; }
            set { _uiInput.value = value; }
        }

        public void ClearContent()
        {
            _uiInput.value = "";
            SetError(null);
        }

        /// <summary>
        /// A null key clears the error. Any other string is set as the localization term, and
        /// OnLocalize is sent so the label text is refreshed for that term straight away.
        /// </summary>
        public void SetError(string errorKey)
        {
            if (errorKey == null)
            {
                _uiSprite.color = _originalSpriteColor;
                _uiErrorMessageLocalize.gameObject.SetActive(false);
            }
            else
            {
                _uiSprite.color = _errorColor;
                _uiErrorMessageLocalize.gameObject.SetActive(true);
				_uiErrorMessageLocalize.SetTerm(errorKey);
				_uiErrorMessageLocalize.SendMessage("OnLocalize", true);
            }
        }
    }
}
