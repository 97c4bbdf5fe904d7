/*
 * Practice variant of the flanker response view. On a tap it also hides both response buttons,
 * then marks the tapped one selected and passes the tap to the base view.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EFMatFlanker
{
    public class EFMatFlankerPracticeResponseView : EFMatFlankerResponseView
    {
        private bool isPractice = true;

        protected override void TappedButton(int index)
        {
            tapIndex = index;
            EnableButtons(false);
            ShowButtons(false);
            ShowSelectedState(index);
            base.TappedButton(index);
        }
    }
}
