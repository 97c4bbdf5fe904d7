/*
 * Keeps a set of UI objects hidden from Start until ShowMessage activates them. Continue invokes
 * OnContinue and then hides them again.
 */
using LANRATIX.ACE.Core;
using UnityEngine;
using UnityEngine.Events;

namespace LANRATIX.ACE.UI
{
    public class MobileDeviceMessage : BaseComponent
    {
        public UnityEvent OnContinue;
        [SerializeField] private GameObject[] _uiElements;

        void Start() {
            EnableUIElements(false);
        }

        public void ShowMessage() {
            EnableUIElements(true);
        }

        public void Continue() {
            // Listeners run while the elements are still visible.
            OnContinue.Invoke();
            EnableUIElements(false);
        }

        private void EnableUIElements(bool enable) {
            foreach (var o in _uiElements) {
                o.SetActive(enable);
            }
        }
    }
}
