/*
 * Chooses the key for this key binding once, at Start, from the current user's handedness: the
 * left-hand key or the right-hand key. It then writes the key's name into an optional label.
 */
using LANRATIX.ACE.Utilities;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    public class HandSelectiveUIKeyBinding : UIKeyBindingExtended
    {
        [SerializeField] private KeyCode _keyCodeForLeftHand;
        [SerializeField] private KeyCode _keyCodeForRightHand;
        [SerializeField] private UILabel _keyCodeLabel;
        
        protected override void Start()
        {
            base.Start();
            keyCode = Context.Get().CurrentUser.IsLeftHanded ? _keyCodeForLeftHand : _keyCodeForRightHand;
            if (_keyCodeLabel != null)
            {
                _keyCodeLabel.text = keyCode.ToString();
            }
        }
    }
}
