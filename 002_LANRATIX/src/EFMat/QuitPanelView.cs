/*
 * Binds the quit button. Present activates the elements and routes taps to the delegate; Dismiss
 * unhooks the button, drops the delegate and hides the elements. Dismiss expects a prior Present,
 * since it uses the stored elements.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace EFMat
{
    using TaskPattern;

	public class QuitPanelView
	{
		private QuitPanelViewElements _viewElements;

		// callbacks
		public IQuitPanelViewDelegate viewDelegate;

		public void Present(QuitPanelViewElements viewElements)
		{
			_viewElements = viewElements;
			_viewElements.gameObject.SetActive(true);
			AddListeners();
		}

		public void Dismiss()
		{
			RemoveListeners();
			viewDelegate = null;
			_viewElements.gameObject.SetActive(false);
		}

		void TappedQuit()
		{
			viewDelegate?.UserClickedQuit();
		}

        // -- listeners -- 
        void AddListeners()
        {
            // Clearing first means presenting twice does not attach two tap handlers.
            RemoveListeners();
            _viewElements.btnQuit.onClick.AddListener(TappedQuit);
        }

        void RemoveListeners()
        {
            _viewElements.btnQuit.onClick.RemoveAllListeners();
        }
	}
}
