/*
 * A plain class that wraps a confirmation popup prefab, which is loaded from Resources once and
 * shared by all instances. The constructor adds a copy under the given parent and caches its
 * popup, accept/cancel and description components. setDescription and Open return this for
 * chaining, and Open hooks the answer handlers. A coroutine can yield WaitUntilAnswered, which
 * checks once per frame until accepted or canceled is set. Each handler unsubscribes itself and
 * closes the popup.
 */
using System.Collections;
using LANRATIX.ACE.Games;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    public class ConfirmPopup
    {
        private static GameObject prefab;
        private Transform parent;

        private GameObject confirmPopup;
        public bool accepted, canceled;
        public bool answered => accepted || canceled;

        private GUIPopup popupComp;
        private GUIAcceptCancelComp acceptCancelComp;
        private GUIDescriptionComp descriptionComp;

        public ConfirmPopup(Transform parent)
        {
            // The prefab is static, so the first constructor call loads it and every later
            // instance reuses it.
            if (prefab == null) prefab = Resources.Load<GameObject>("GenericGUI/ConfirmPopup");
            this.parent = parent;
            Instantiate();
        }

        private ConfirmPopup Instantiate()
        {
            confirmPopup = NGUITools.AddChild(parent.gameObject,prefab);
            popupComp = confirmPopup.GetComponent<GUIPopup>();
            acceptCancelComp = confirmPopup.GetComponent<GUIAcceptCancelComp>();
            descriptionComp = confirmPopup.GetComponent<GUIDescriptionComp>();

            return this;
        }

        public ConfirmPopup setDescription(string description)
        {
            descriptionComp.SetDescription(description);
            return this;
        }

        public ConfirmPopup Open()
        {
            confirmPopup.SetActive(true);
            popupComp.Open();
            // The handlers are hooked here rather than in the constructor, so clicks only count
            // once Open has been called.
            acceptCancelComp.OnAcceptEvent += OnAccepted;
            acceptCancelComp.OnCancelEvent += OnCanceled;
            return this;
        }

        /// <summary>
        /// Always yields at least one frame, even if the popup is already answered, because the
        /// check comes after the yield.
        /// </summary>
        public IEnumerator WaitUntilAnswered()
        {
            do
            {
                yield return null;
            } while (!answered);
        }

        private void OnAccepted(GUIAcceptCancelComp comp)
        {
            acceptCancelComp.OnAcceptEvent -= OnAccepted;
            accepted = true;
            popupComp.Close(true);
        }

        private void OnCanceled(GUIAcceptCancelComp comp)
        {
            acceptCancelComp.OnCancelEvent -= OnCanceled;
            canceled = true;
            popupComp.Close(true);
        }

    }
}
