/*
 * At Start, activates the object on desktop when _activeOnDesktop is set and on handheld devices
 * when it is not, deactivating it otherwise. Each object therefore shows on exactly one kind of
 * platform.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;

namespace LANRATIX.ACE.Utilities
{
    public class ObjectActiveByPlatform : BaseComponent
    {
        #region Serializable Fields

        [SerializeField] private bool _activeOnDesktop;

        #endregion

        #region Built-In Methods

        protected override void Start()
        {
            if (PlatformInfo.IsHandHeld)
                gameObject.SetActive(!_activeOnDesktop);
            else
                gameObject.SetActive(_activeOnDesktop);


        }

        #endregion
    }
}
