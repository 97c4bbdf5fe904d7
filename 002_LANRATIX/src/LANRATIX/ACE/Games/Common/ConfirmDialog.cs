/*
 * Shows a popup with a localized description and lets a coroutine wait until the player accepts or
 * cancels it. Open clears the stored answer, activates the object and opens the popup. Wait
 * subscribes to the accept and cancel events of the sibling component, polls once per frame, and
 * records whether accept fired. Callers are expected to call Open, yield on Wait, then read
 * Confirmed.
 */
using System.Collections;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.Common;
using LANRATIX.ACE.Utilities;
using UnityEngine;

namespace LANRATIX.ACE.Games.Common
{
    [RequireComponent(typeof(GUIAcceptCancelComp))]
    [RequireComponent(typeof(GUIDescriptionComp))]
    [RequireComponent(typeof(GUIPopup))]
    public class ConfirmDialog : BaseComponent, IConfirmDialog
    {
        private GUIAcceptCancelComp _acceptCancelComp;
        private GUIDescriptionComp _descriptionComp;
        private GUIPopup _popup;
        private bool _isConfirmed;

        protected override void Awake()
        {
            base.Awake();
            _acceptCancelComp = GetComponent<GUIAcceptCancelComp>();
            _descriptionComp = GetComponent<GUIDescriptionComp>();
            _popup = GetComponent<GUIPopup>();
            // Starts unconfirmed, so Confirmed reports false before any Wait has finished.
            _isConfirmed = false;
        }

        public bool Confirmed()
        {
            return _isConfirmed;
        }

        public IEnumerator Wait()
        {
            var accepted = false;
            var canceled = false;
            // The handlers set local flags. If accept and cancel both fire before the next check,
            // accepted wins, because _isConfirmed takes only the accept flag.
            var acceptEvent = new AcceptEvent((comp) => { accepted = true; });
            var cancelEvent = new CancelEvent((comp) => { canceled = true; });

            _acceptCancelComp.OnAcceptEvent += acceptEvent;
            _acceptCancelComp.OnCancelEvent += cancelEvent;

            do
            {
                yield return null;
            } while (!accepted && !canceled);

            // The handlers are removed once an answer arrives, so this Wait's closures are not
            // called by later clicks.
            _acceptCancelComp.OnAcceptEvent -= acceptEvent;
            _acceptCancelComp.OnCancelEvent -= cancelEvent;

            _isConfirmed = accepted;

            yield break;
        }

        public void Open(string i18nKey)
        {
            // The popup is opened before the description is set.
            Open();
            SetDescription(i18nKey);
        }

        public void Open(string i18nKey, params string[] parameter)
        {
            Open();
            SetDescription(i18nKey, parameter);

        }

        public void Open()
        {
            _isConfirmed = false;
            gameObject.SetActive(true);
            _popup.Open();
        }

        public void SetDescription(string i18nKey)
        {
            DebugX.Log("i18nKey: " + i18nKey);
            _descriptionComp.SetDescription(i18nKey);
        }

        public void SetDescription(string i18nKey, params string[] parameters)
        {
            DebugX.Log("i18nKey: " + i18nKey);
            _descriptionComp.SetDescription(i18nKey, parameters);
        }
    }
}
