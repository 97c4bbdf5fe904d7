/*
 * Fills in and shows the popup describing one game. SetGame builds localization terms and the icon
 * sprite name from the game name, refreshes the labels, and tells children to cache and swap their
 * content. Open and Close play the popup's tweens forward or back and raise OnToggle. GoToGame
 * loads the scene whose name is the game name, so SetGame must run before it.
 */
using I2.Loc;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.GamesMap
{
    public class GamePopup : BaseComponent
    {
        public delegate void Toggle(bool open);

        [SerializeField]
        private Localize _gameNameLoc;

        [SerializeField]
        private Localize _gameTestingCategory;

        [SerializeField]
        private Localize _gameDifficulty;

        [SerializeField] 
        private UISprite _gameIconSpr;

        private string _gameName;

        #region CONSTANTS
        private const string GameNameTpl = "{0}_Name";

        private const string GameDifficultyTpl = "{0}_Difficulty";

        private const string GameCategoryTpl = "{0}_TestingCategory";

        private const string GameIconTpl = "{0}";

        #endregion
        
        public event Toggle OnToggle;
        
        protected override void Awake()
        {
            base.Awake();
        }

        #region PUBLIC_METHODS

        public void SetGame(string gameName)
        {
            _gameName = gameName;

            // For a game named Maze, the terms are Maze_Name, Maze_TestingCategory and
            // Maze_Difficulty, and the sprite name is just Maze.
            _gameNameLoc.SetTerm(string.Format(GameNameTpl, gameName));
            _gameTestingCategory.SetTerm(string.Format(GameCategoryTpl, gameName));
            // Children that handle "Cache" receive the category term; children without that
            // handler are skipped.
            BroadcastMessage("Cache", string.Format(GameCategoryTpl, gameName), SendMessageOptions.DontRequireReceiver);

            _gameDifficulty.SetTerm(string.Format(GameDifficultyTpl, gameName));
            _gameIconSpr.spriteName = string.Format(GameIconTpl, gameName);
            
            // Forces the name and category labels to localize now rather than on their next
            // refresh.
            _gameNameLoc.SendMessage("OnLocalize", true);
            _gameTestingCategory.SendMessage("OnLocalize", true);
            
            // Sent last, so receivers see the terms set just above.
            BroadcastMessage("Swap", SendMessageOptions.DontRequireReceiver);
        }

        [UsedImplicitly]
        public void Open()
        {
            SendMessage("PlayForward");
            if (OnToggle != null)
            {
                OnToggle(true);
            }
        }

        [UsedImplicitly]
        public void Close()
        {
            SendMessage("PlayReverse");
            
            if (OnToggle != null)
            {
                OnToggle(false);
            }
            
        }

        [UsedImplicitly]
        public void GoToGame()
        {
            // Every game name has to match a scene name exactly.
            UnityEngine.SceneManagement.SceneManager.LoadScene(_gameName);
        }

        #endregion
    }
}
