/*
 * Presents the two flanker response buttons and records which one is tapped. Presenting shows both
 * buttons and clears their tint. AddListeners wires button A to index 0 and button B to index 1
 * and enables them; RemoveListeners clears and disables them. A tap stores the index, disables
 * both buttons, darkens the tapped one and passes the tap to the congruency base view. The
 * responder later reads the stored index through GetTappedIndex.
 */
using EFMatCongruency;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EFMatFlanker
{
    public class EFMatFlankerResponseView : EFMatCongruencyResponseView
    {
        protected int tapIndex;
        /// <summary>
        /// Subtracted from each white channel to make the selected tint, so 1 - 0.65 gives a 0.35
        /// grey.
        /// </summary>
        private float _darkenAmount = 0.65f;
        private EFMatFlankerResponseViewElements _elements => Elements as EFMatFlankerResponseViewElements;

        protected void ShowButtons(bool show) {
            _elements.responseA.button.gameObject.SetActive(show);
            _elements.responseB.button.gameObject.SetActive(show);
        }
        protected override bool DoPresent()
        {
            ShowButtons(true);
            bool ret = base.DoPresent();

            // Removes the darkened tint left on a button by the previous trial's tap.
            ResetSelectedState();
            return ret;
        }

        protected override void AddListeners()
        {
            // Earlier handlers are removed first so that repeated calls do not stack duplicate
            // listeners on the buttons.
            RemoveListeners();

            _elements.responseA.button.onClick.AddListener(() => {
                TappedButton(0);
            });

            _elements.responseB.button.onClick.AddListener(() => {
                TappedButton(1);
            });

            EnableButtons(true);
        }

        protected override void RemoveListeners() {
            _elements.responseA.button.onClick.RemoveAllListeners();
            _elements.responseB.button.onClick.RemoveAllListeners();

            // Disabling the Button components stops clicks from being handled while the buttons
            // stay visible.
            EnableButtons(false);
        }

        protected void EnableButtons(bool enable) {
            _elements.responseA.button.enabled = enable;
            _elements.responseB.button.enabled = enable;
        }

        protected override void TappedButton(int index)
        {
            tapIndex = index;
            // Both buttons are disabled before the tap goes to the base view, so a second tap in
            // the same trial is ignored.
            EnableButtons(false);
            ShowSelectedState(index);
            base.TappedButton(index);
        }

        public void ShowEnabledState(bool enabled) {
            
        }

        public void ShowSelectedState(int buttonIndex) {
            // Index 0 selects button A; any other index selects button B.
            Button button = buttonIndex == 0 ? _elements.responseA.button : _elements.responseB.button;
            button.image.color = ButtonColor(true);
        }

        public Color ButtonColor(bool selected) {
            Color normalColor = Color.white;

            if (!selected) {
                return normalColor;
            }

            // The Color constructor that takes only RGB sets alpha to 1, so the selected button
            // stays opaque.
            Color selectedColor = new Color(normalColor.r - _darkenAmount, normalColor.g - _darkenAmount, normalColor.b - _darkenAmount);
            return selectedColor;
        }

        public void ResetSelectedState() {
            _elements.responseA.button.image.color = ButtonColor(false);
            _elements.responseB.button.image.color = ButtonColor(false);
        }

        public int GetTappedIndex() {
            // The field is not reset between trials, so it holds the last tap. The responder uses
            // -1 instead when the response timed out.
            return tapIndex;
        }
    }
}
