/*
 * Turns taps on the two response buttons, and on an optional submit button, into a single chosen
 * index for the responder. With useSubmit, a tap only records and outlines a side, and the submit
 * button confirms it. Without useSubmit, the tap confirms at once. Done hides the cues and passes
 * the index to the base comparison view, and GetTappedIndex returns the last choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeResponseView : EFMatComparisonResponseView
    {
        EFMatMagnitudeResponseViewElements _elements => Elements as EFMatMagnitudeResponseViewElements;

        int tapIndex = -1;

        protected override void AddListeners()
        {
            // Resetting to -1 each time listeners are added stops a previous trial's choice from
            // being submitted.
            tapIndex = -1;

            // Clearing the old handlers first means repeated calls don't stack duplicate handlers.
            RemoveListeners();

            _elements.responseA.button.onClick.AddListener(() => TappedButton(0));
            _elements.responseB.button.onClick.AddListener(() => TappedButton(1));
            // The lambda reads tapIndex at click time, so submit sends the side marked most
            // recently.
            _elements.button.onClick.AddListener(() => Done(tapIndex));

            EnableButtons(true);
        }

        protected override void RemoveListeners()
        {
            _elements.responseA.button.onClick.RemoveAllListeners();
            _elements.responseB.button.onClick.RemoveAllListeners();
            _elements.button.onClick.RemoveAllListeners();

            EnableButtons(false);
        }

        void EnableButtons(bool enable)
        {
            _elements.responseA.button.enabled = enable;
            _elements.responseB.button.enabled = enable;
            _elements.button.enabled = enable;
        }

        protected override void TappedButton(int index)
        {
            tapIndex = index;

            if (_config.useSubmit)
            {
                if (index == 0)
                {
                    _elements.outlineA.gameObject.SetActive(true);
                    _elements.outlineB.gameObject.SetActive(false);
                }
                else
                {
                    _elements.outlineA.gameObject.SetActive(false);
                    _elements.outlineB.gameObject.SetActive(true);
                }
            }
            else
            {
                Done(index);
            }

        }

        void Done(int index)
        {
            // Ignores a submit press made before any side is chosen.
            if (tapIndex == -1) return;


            // Turning the Button components off before calling the base keeps further taps from
            // reporting again.
            EnableButtons(false);
            TurnOffStims();
            base.TappedButton(index);
        }

        public int GetTappedIndex()
        {
            return tapIndex;
        }

        void TurnOffStims()
        {
            _elements.outlineA.gameObject.SetActive(false);
            _elements.outlineB.gameObject.SetActive(false);
            _elements.button.gameObject.SetActive(false);
        }

        public void HandleTimeout()
        {
            UnityEngine.Debug.Log("[EFMatStroopResponseView] HandleTimeout\n ");
            TurnOffStims();
        }
    }
}
