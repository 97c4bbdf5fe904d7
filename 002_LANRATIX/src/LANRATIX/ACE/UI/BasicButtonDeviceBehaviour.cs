/*
 * On devices that are not handheld, and only when the inspector flag is set, turns off the
 * button's box collider and sets AutoEnableCollider on UIKeyBindingExtended. The check runs in
 * both Start and OnEnable.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Utilities;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(BasicButton))]
    [RequireComponent(typeof(UIKeyBindingExtended))]
    public class BasicButtonDeviceBehaviour : BaseComponent
    {
        #region Serializable Fields
        [SerializeField] private bool _disableColliderOnNoTouchDevice;
        #endregion
        #region Built-In Methods

        /// <summary>
        /// Unlike most overrides here, Start and OnEnable do not call their base methods.
        /// </summary>
        protected override void Start()
        {
            CheckTouchDevice();
        }

        #endregion

        #region Private Methods

        private void CheckTouchDevice()
        {
            if (!_disableColliderOnNoTouchDevice)
                return;
            if (!PlatformInfo.IsHandHeld)
            {
                GetComponent<UIKeyBindingExtended>().AutoEnableCollider = true;
                // This component never re-enables the collider, even if a later check would take
                // the other branch.
                GetComponent<BoxCollider>().enabled = false;
            }
        }
        protected override void OnEnable()
        {
            CheckTouchDevice();
        }
        #endregion
    }
}
