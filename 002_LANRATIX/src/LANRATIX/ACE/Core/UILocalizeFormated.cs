/*
 * Localizes an NGUI label or sprite using two stages of string formatting. OnLocalize first
 * formats key with keyParameters to get the term name. It then fetches that term's translation
 * with the right-to-left settings, formats it with parameters, and writes the result through the
 * value setter. Start runs the first pass, OnEnable repeats it on later enables, and Format stores
 * new parameters and runs it again immediately.
 */
using I2.Loc;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Core
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UIWidget))]
    [AddComponentMenu("NGUI/UI/Localize With Format")]
    internal class UILocalizeFormated : BaseComponent
    {
        public string key;

        /// <summary>
        /// Name of the label's font, captured in OnEnable. It is also used as a term name to fetch
        /// a per-language font.
        /// </summary>
        private string fontKey;

        [Header("Right To Left Languages")] 
        [SerializeField]
        public int maxCharactersInRTL;
        
        [SerializeField]
        private bool ignoreNumbersInRTL = true;

        public string[] parameters;
        public string[] keyParameters;
        /// <summary>
        /// Set in Start so that OnEnable does not localize before Start has run.
        /// </summary>
        private bool mStarted = false;

        public string value
        {
            set
            {
                // Empty results are ignored, leaving the widget unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    // "Glow Label" logic:
                    // Find ourselves in the child list of the input field's label and assign the text through the input field.
                    // That way when we glow the text, the input field's text doesn't get lost (otherwise the input field will
                    // refresh its own label when selected, and since we're modifying text directly, it's no longer there until
                    // the frame is over).
                    UIWidget widg = GetComponent<UIWidget>();
                    UILabel lbl = widg as UILabel;
                    if (lbl != null)
                    {
                        var inputField = NGUITools.FindInParents<UIInput>(lbl.gameObject);
                        if (inputField != null && inputField.label == lbl)
                        {
                            // A failed font lookup is swallowed, so the text is still set.
                            try
                            {
                                var tempFont = I2.Loc.LocalizationManager.GetTranslatedObjectByTermName<UnityEngine.Object>(fontKey, null);
                                inputField.label.ambigiousFont = tempFont;
                            }
                            catch (System.Exception e)
                            {
                            }
                            inputField.defaultText = value;
                        }
                        else
                        {
                            try
                            {
                                var tempFont = I2.Loc.LocalizationManager.GetTranslatedObjectByTermName<UnityEngine.Object>(fontKey, null);
                                lbl.ambigiousFont = tempFont;
                            }
                            catch (System.Exception e)
                            {
                            }
                            lbl.text = value;
                        }
                    }
                    else
                    {
                        UISprite sprite = widg as UISprite;
                        if (sprite != null)
                        {
                            UIButton btn = NGUITools.FindInParents<UIButton>(sprite.gameObject);

                            // When the sprite is a button's tween target, the button's normal
                            // sprite is updated too, so the button's state changes keep the new
                            // sprite.
                            if (btn != null && btn.tweenTarget == sprite.gameObject)
                            {
                                btn.normalSprite = value;
                            }
                            sprite.spriteName = value;
                            sprite.MakePixelPerfect();
                        }
                    }
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (mStarted)
            {
                OnLocalize();
            }

            var boldLabel = GetComponent<UILabel>();
            if (boldLabel != null)
            {
                // Read on every enable from the label's current font.
                fontKey = boldLabel.ambigiousFont.name;
            }
        }

        protected override void Start()
        {
            base.Start();
            mStarted = true;
            OnLocalize();
        }

        /**
         * Temporary and ugly way to format our string (albeit at least keeping many parameters per locale)
         */
        public void Format(params string[] parameters)
        {
            this.parameters = parameters;
            OnLocalize();
        }

        protected void OnLocalize()
        {
            string lookupKey = key;
            try
            {
                // string.Format throws on a null key or when key has more placeholders than
                // keyParameters fills; in that case the raw key is used as it is.
                lookupKey = string.Format(this.key, keyParameters);
            }
            catch (System.Exception e)
            {
            }
            // A blank key falls back to the label's current text, and that text is stored as key
            // for later passes.
            if (string.IsNullOrEmpty(lookupKey))
            {
                UILabel lbl = GetComponent<UILabel>();
                if (lbl != null)
                {
                    lookupKey = key = lbl.text; // If no key, use the label's text as the key
                }
            }

            if (!string.IsNullOrEmpty(lookupKey))
            {
                // The RTL settings from the inspector are passed into the translation lookup.
                var value = I2.Loc.LocalizationManager.GetTermTranslation(lookupKey, true, maxCharactersInRTL, ignoreNumbersInRTL, false, null, null, true);

                try
                {
                    // If the translation has placeholders that parameters cannot fill, the
                    // unformatted translation is kept.
                    value = string.Format(value, parameters);
                }
                catch (System.Exception e)
                {
                }

                this.value = value;
            }
        }
    }
}
