/*
 * Fades a popup list's label between its original placeholder colour and a value colour. Awake
 * captures the label's starting text and colour and attaches a TweenColor covering that range.
 * UpdateLabel plays the tween forward while UIPopupList.current is set. Otherwise it plays the
 * tween in reverse and puts the placeholder text back.
 */
using System;
using BaroqueUI;
using LANRATIX.ACE;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE
{
    //
    // This class changes the text shown at the PopupList.
    //
    [RequireComponent(typeof(UIPopupList))]
    public class PopupSelectionPlaceholder : BaseComponent
    {
    	public Color valueTextColor = Color.black;
        public float colorChangeDuration = 1.0f;

        private Color placeholderColor;
        public UILabel labelWidget;
        private TweenColor tweenColor;
        private string placeholderText;

        protected override void Awake()
        {
            base.Awake();

            if (labelWidget == null)
            {
                // Fails fast when the label is not assigned, since every later step in Awake and
                // in UpdateLabel uses it.
                throw new Exception("labelWidget not set");
            }

            // The placeholder colour and text are captured before the tween is added, so they hold
            // the label's values as authored.
            this.placeholderColor = this.labelWidget.color;
            this.placeholderText = this.labelWidget.text;

            this.tweenColor = this.labelWidget.gameObject.AddComponent<TweenColor>();
            this.tweenColor.from = this.placeholderColor;
            this.tweenColor.to = this.valueTextColor;
            this.tweenColor.duration = this.colorChangeDuration;
            this.tweenColor.PlayReverse();
            this.tweenColor.ResetToBeginning();
        }

        public void UpdateLabel()
        {
            if (UIPopupList.current != null)
            {
                this.tweenColor.enabled = true;
                this.tweenColor.PlayForward();
            }
            else
            {
                this.tweenColor.enabled = true;
                this.tweenColor.PlayReverse();
                this.labelWidget.text = placeholderText;
            }
        }

    }
}
