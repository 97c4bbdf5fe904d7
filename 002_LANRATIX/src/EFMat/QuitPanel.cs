/*
 * Quit flow: when quitting is allowed, Present shows a quit button view, and a tap opens a
 * confirmation modal. Confirming runs the caller's callback and then dismisses the view, while
 * declining leaves the panel up.
 */
using System;
using UnityEngine;
using RALNOFEN.UI.Dialogs;

namespace EFMat
{
    public class QuitPanel: IQuitPanelViewDelegate
    {
        // elements
        private QuitPanelViewElements _viewElements;

        // view
        private QuitPanelView _view;

        // callbacks
        Action _confirmedQuit;

        public void Present(bool canQuit, QuitPanelViewElements viewElements, Action confirmedQuit)
        {
            // If quitting is not allowed or there are no elements, nothing is shown and the
            // callback is not stored.
            if (!canQuit)
            {
                return;
            }

            if (viewElements == null )
            {
                return;
            }
            _confirmedQuit = confirmedQuit;
            // A fresh view is made on each Present, with this panel as its delegate so taps come
            // back to UserClickedQuit.
            CreateView();
            _view.Present(viewElements);
        }

        public void Dismiss()
        {
            _view?.Dismiss();
        }

        void CreateView()
        {
            _view = new QuitPanelView();
            _view.viewDelegate = this;
        }

        public void UserClickedQuit()
        {
            ConfirmQuit();
        }

        void ConfirmQuit()
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.ConfirmationOnly, "Confirm Quit", "Are you sure you want to quit?",
            response =>
            {
                switch (response)
                {
                case ModalDialog.Response.Confirm:
                    ConfirmedQuit();
                    break;
                case ModalDialog.Response.DontConfirm:
                    // Do nothing.
                    break;
                default:
                    // Any response other than Confirm or DontConfirm is only logged, and the panel
                    // stays open.
                    Debug.LogError(string.Format("Unexpected ModalDialog.Response: {0}", response));
                    break;
                }
            });
        }

        void ConfirmedQuit()
        {
            Debug.Log("[QuitPanel] ConfirmedQuit\n");
            // The callback runs before Dismiss, while the view is still shown.
            _confirmedQuit?.Invoke();
            Dismiss();
        }
    }
}
