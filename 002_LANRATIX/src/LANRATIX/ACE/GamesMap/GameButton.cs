/*
 * Opens the game popup for one game when tapped, but only once the button is activated. Artifact
 * sets GameName, FaradayTextBubble sets active, and until then OpenGame does nothing.
 */
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.GamesMap
{
    public class GameButton : BaseComponent
    {
        public delegate void GameOpened(string gameName);

        public event GameOpened OnGameOpened;
        
        [field:System.NonSerialized]
        public string GameName { get; set; }

        private GamePopup _gamePopup;

        [System.NonSerialized]
        public bool active;

        protected override void Awake()
        {
            base.Awake();
            // The search covers inactive objects too, since the popup is hidden until first use.
            _gamePopup = transform.root.GetComponentInChildren<GamePopup>(true);
        }

        #region PUBLIC_METHODS

        [UsedImplicitly]
        public void OpenGame()
        {
            if (!active) return;
            _gamePopup.gameObject.SetActive(true);
            _gamePopup.SetGame(GameName);
            _gamePopup.Open();

            // OnGameOpened fires only after the popup has been filled and opened.
            if (OnGameOpened != null)
            {
                OnGameOpened(GameName);
            }
        }

        #endregion
    }
}
