/*
 * On handheld devices, at Start, sets the UISprite's sprite name to touchSpriteName. Elsewhere the
 * sprite is left as set in the scene, and nonTouchSpriteName is not read here.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;

namespace LANRATIX.ACE.Utilities
{
    public class UISpriteByPlatform : BaseComponent
    {
        #region Serializable fields

        [SerializeField] private string nonTouchSpriteName;
        [SerializeField] private string touchSpriteName;
        #endregion

        #region Built-In Methods

        protected override void Start()
        {
            if (PlatformInfo.IsHandHeld)
            {
                // This needs a UISprite on the same GameObject.
                GetComponent<UISprite>().spriteName = touchSpriteName;
            }
        }

        #endregion
    }
}
