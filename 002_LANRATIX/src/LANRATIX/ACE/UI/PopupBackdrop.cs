/*
 * Catches clicks behind a GamePopup found under this object's parent. The collider is enabled only
 * while the popup reports itself open, and releasing a press on it closes the popup.
 */
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.GamesMap;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    [RequireComponent(typeof (UIWidget), typeof(BoxCollider))]
    public class PopupBackdrop : BaseComponent
    {
        private BoxCollider _collider;
        private GamePopup _gamePopup;

        protected override void Awake()
        {
            base.Awake();
            _gamePopup = transform.parent.GetComponentInChildren<GamePopup>(true);
            _collider = GetComponent<BoxCollider>();
            _gamePopup.OnToggle += GamePopupOnToggle;
            _collider.enabled = false;
        }

        private void GamePopupOnToggle(bool open)
        {
            _collider.enabled = open;
        }

        [UsedImplicitly]
        void OnPress(bool isDown)
        {
            // The popup closes on release, not on press-down.
            if (!isDown)
            {
                _gamePopup.Close();
            }
        }
    }
}
