/*
 * When the button is released, it steps the DialogSequence found among its parents back one frame
 * and then disables itself through BasicButton.Disable.
 */
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    [RequireComponent(typeof(UIWidget))]
    public class BackButton : BasicButton
    {
        private DialogSequence _sequence;

        protected override void Start()
        {
            base.Start();
            // The sequence is looked up only once, in Start, so a BackButton outside any
            // DialogSequence holds null here.
            _sequence = GetComponentInParent<DialogSequence>();
        }

        protected override void OnPress(bool isPressed)
        {
            base.OnPress(isPressed);
            if (isPressed)return;

            Execute();
        }

        private void Execute()
        {
            _sequence.GoBack();
            Disable();
        }
    }
}
