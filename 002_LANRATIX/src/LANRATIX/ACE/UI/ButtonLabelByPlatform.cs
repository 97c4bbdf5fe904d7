/*
 * Once, at Start, shows the touch label on handheld devices and the non-touch label elsewhere,
 * hiding the other one. Either reference may be left empty, and an empty one is skipped.
 */
using UnityEngine;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.UI
{
    public class ButtonLabelByPlatform : BaseComponent
    {
        #region Serializable fields

        [SerializeField] private GameObject touchLabel;
        [SerializeField] private GameObject nonTouchLabel;
        #endregion

        #region Built-In Methods

        protected override void Start()
        {
            // This runs only in Start, so a change of device state afterwards is not picked up.
            if (PlatformInfo.IsHandHeld)
            {
                if (nonTouchLabel != null)
                    nonTouchLabel.SetActive(false);
                if (touchLabel != null)
                    touchLabel.SetActive(true);
            }
            else {
                if (touchLabel != null)
                    touchLabel.SetActive(false);
                if (nonTouchLabel != null)
                    nonTouchLabel.SetActive(true);
            }
        }

        #endregion
    }

}
