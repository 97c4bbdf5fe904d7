/*
 * Presents the comparison response controls. It shows the container, shows the submit button only
 * when the config asks for it, and clears any earlier selection. When a button is tapped, it
 * records the Epoch time of the tap before handing the index to the base view. The responder later
 * reads that time through GetResponseTime.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonResponseView : GeneralTaskResponseView
    {
        private double _responseTime;
        private double _presentationTime;

        private EFMatComparisonResponseViewElements _elements => Elements as EFMatComparisonResponseViewElements;

        protected EFMatComparisonResponseViewConfig _config => Config as EFMatComparisonResponseViewConfig;

        #region present

        protected override bool DoPresent()
        {
            // Container access is null-safe but the button access below is not, so button must be
            // assigned in the elements.
            _elements?.container?.gameObject.SetActive(true);

            if (_config.useSubmit)
            {
                _elements.button.gameObject.SetActive(true);
            }
            else
            {
                _elements.button.gameObject.SetActive(false);
            }

            // -1 marks no selection, so a choice from the previous trial does not carry over.
            _selectedButtonNum = -1;

            return false;
        }
        #endregion

        #region listeners

        protected override void AddListeners()
        {
            // Removing first means repeated calls all end in the same enabled state.
            RemoveListeners();
            EnableButtons(true);
        }

        protected override void RemoveListeners()
        {
            EnableButtons(false);
        }

        private void EnableButtons(bool enable)
        {
        }
        #endregion

        #region callbacks

        protected override void TappedButton(int index)
        {
            // Captured before the base handling runs, so the stored time sits as close to the tap
            // as possible.
            _responseTime = Epoch.Time;
            
            EnableButtons(false);

            base.TappedButton(index);
        }

        #endregion

        #region api

        /// <summary>
        /// An absolute Epoch timestamp, not a duration; it stays 0 until the first tap.
        /// </summary>
        public double GetResponseTime()
        {
            return _responseTime;
        }
        #endregion
    }
}
