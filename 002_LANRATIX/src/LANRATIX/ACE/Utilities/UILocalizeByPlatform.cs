/*
 * On handheld devices, at Start, switches the I2 Localize term to _onTouchKey and sends OnLocalize
 * so the text refreshes. Elsewhere the existing term stays.
 */
using System;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;

namespace LANRATIX.ACE.Utilities
{
public class UILocalizeByPlatform : BaseComponent
{

    #region Serializable fields

    [SerializeField]
    private bool UseI2Backend = true;
    [SerializeField] private string _onTouchKey;
    #endregion

    #region Properties

    public string Key {
        get { return _onTouchKey; }
    }

    #endregion

    #region Built-In Methods
    protected override void Start()
    {
        // Skipped when the key is empty or the object has no Localize component.
        if (PlatformInfo.IsHandHeld && _onTouchKey != "" && GetComponent<Localize>() != null)
        {
            GetComponent<Localize>().SetTerm(_onTouchKey);
            // SendMessage calls OnLocalize with the value true on every component of this
            // GameObject.
            gameObject.SendMessage("OnLocalize", true);
        }
    }
    #endregion
}
}
