/*
 * Shows a trial's stimulus through a single equation subview. PreparePresent creates the subview
 * once and gives it the elements and a new config carrying the current item config on every call.
 * DoPresent reveals the container and starts the equation, and this view signals that presentation
 * is done only when the equation's present finishes. Dismissing hides the equation and then the
 * container.
 */
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatStimulusView : GeneralTaskView
	{
        private EFMatPasatStimulusViewElements _elements => Elements as EFMatPasatStimulusViewElements;
        private EFMatPasatStimulusViewConfig _config => Config as EFMatPasatStimulusViewConfig;
        private EFMatPasatStimulusEquationView _equationView;

        public IEFMatPasatStimulusViewDelegate viewDelegate;

        protected override void PreparePresent()
        {
            CreateSubviews();
        }

        private void CreateSubviews()
        {
            if (_equationView == null)
            {
                // The subview is reused, but it is reconfigured on each present so that each
                // trial's item config reaches it.
                _equationView = new EFMatPasatStimulusEquationView();
            }
            
            _equationView.SetElements(_elements.equationViewElements);
            _equationView.SetConfig(new EFMatPasatStimulusEquationViewConfig {
                itemConfig = _config.itemConfig
            });
        }

        protected override bool DoPresent()
        {
            Debug.Log("[EFMatPasatStimulusView] DoPresent\n");

            _elements.container.gameObject.SetActive(true);

            _equationView.Present(PresentEquationDone);

			// Completion is signalled later, when PresentEquationDone calls PresentDone.
			return true;
        }

        protected override bool DoDismiss()
        {
            Debug.Log("[EFMatPasatStimulusView] DoDismiss\n");

            _equationView.Dismiss(null);
            _elements.container.gameObject.SetActive(false);

			return false;
        }

        private void PresentEquationDone(ITaskView sender)
        {
            Debug.Log("[EFMatPasatStimulusView] PresentEquationDone\n");

            // Forwards the equation's completion as this view's own.
            PresentDone();
        }


	}
}
