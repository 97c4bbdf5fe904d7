/*
 * Admin panel that lists every configured game as a draggable, toggleable row in a grid, with
 * mandatory games pinned first and locked on. LoadDataCoroutine builds the rows and names each one
 * with a two-digit order prefix plus the game name, so sorting by name sorts the games.
 * UpdateActiveGamesList runs after loading, after a drag and on each row toggle. It rebuilds the
 * order, pushes it to the grid only when it changed, hands unprefixed names to GlobalConfig and
 * clamps the play-in-order input. The input handlers keep the play-in-order limit and the star
 * limit within range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.UI.NGUIExtension;
using LANRATIX.ACE.Users;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.Panels
{
    [ExecuteInEditMode]
    public class GamesListPanel : BaseComponent
    {
        private UIGridExtended _uiGrid;
        [SerializeField]
        private GameObject _gameItemPrefab;
        [SerializeField]
        private UILabel _gamesInOrderUntil_InputTxt;
        [SerializeField]
        private UIInput _MinimunStars_InputTxt;
        /// <summary>
        /// Localization key shown as the error when the play-in-order limit is set below the
        /// mandatory count.
        /// </summary>
        [SerializeField]
        private string _untilValueIncorrect_Key;
        [SerializeField]
        private UILabel _activeGamesValue;
        private User _user;
        private int _minimumGamesInOrder;
        /// <summary>
        /// One-shot flag: the next UpdateActiveGamesList sorts the non-mandatory games by prefix
        /// and then clears it.
        /// </summary>
        private bool _sortAgain;
        /// <summary>
        /// Mandatory game names, null until LoadDataCoroutine runs. That method rewrites each entry
        /// to its prefixed object name so it matches grid child names.
        /// </summary>
        private List<string> _fixedGames;
        private List<GameItem> _activeGames;
        /// <summary>
        /// Last order applied to the grid, compared by name so the grid is reset only when the
        /// order changes.
        /// </summary>
        private List<Transform> _lastGamesOrder;
        private bool _playInOrderUntilIsCorrect = true;

        protected override void Awake()
        {
            base.Awake();         
        }

        protected override void Start()
        {
            base.Start();

            _uiGrid = transform.Find("Scroller").GetComponentInChildren<UIGridExtended>();
            _activeGamesValue = gameObject.transform.Find("BackgroundPanel/ActiveGames/Value").GetComponent<UILabel>();
            StartCoroutine(LoadDataCoroutine());
        }

        protected override void OnDestroy()
        {         
            UnlinkEvents();
        }

        public void UpdateActiveGamesList()
        {
            List<Transform> gameList = _uiGrid.GetChildList();
            List<string> activeGames = new List<string>();
            foreach (Transform game in gameList)
            {
                activeGames.Add(game.name);
            }


            // Mandatory names are pulled out, sorted by prefix and placed first. The rest keep
            // their current order unless _sortAgain asks for a sort. For example, mandatory 00_A
            // and 01_B with order 05_C, 01_B, 02_D, 00_A give 00_A, 01_B, 05_C, 02_D, or 00_A,
            // 01_B, 02_D, 05_C when sorting.
            if (_fixedGames != null)
            {
                List<string> tmp = new List<string>();
                for (int i = 0; i < _fixedGames.Count; i++)
                {
                    if (activeGames.Contains(_fixedGames[i]))
                    {
                        activeGames.Remove(_fixedGames[i]);
                        tmp.Add(_fixedGames[i]);
                    }
                }

                tmp.Sort();
                List<string> gmTmp = new List<string>(activeGames);
                if (_sortAgain) { gmTmp.Sort(); }
                _sortAgain = false;

                activeGames.Clear();
                activeGames.AddRange(tmp);
                activeGames.AddRange(gmTmp);
            }

            // Reorders the transforms to match the name list; every name came from gameList, so
            // each lookup finds an index.
            List<Transform> newList = gameList.OrderBy(x => activeGames.FindIndex(y => y.Equals(x.name))).ToList();

            

            // On the first call the saved order is the new list itself, so no grid reset happens
            // then.
            if (_lastGamesOrder == null)
            {
                _lastGamesOrder = newList;
            }

            if (ShouldResetGameListOnGrid(ref _lastGamesOrder, ref newList))
            {
                _uiGrid.ResetToList(newList);
            }

            _lastGamesOrder = newList;

            // Getting game names. We need to split the name because our naming convention
            // to let UIGrid reorganize the elements
            List<string> gameNames = new List<string>(activeGames);
            for (int i = 0; i < gameNames.Count; i++)
            {
                // Takes the second underscore-separated piece, for example 03_Foo gives Foo.
                gameNames[i] = gameNames[i].Split(new char[] { '_' })[1];
            }

            GlobalConfig.Get().RecalculateLockedGames(gameNames);
            _activeGamesValue.text = (GlobalConfig.Get().ActiveGames.Count -1).ToString();

            // checking input data
            try {
                // A limit above the active count minus one is pulled down to it, for example 9
                // with 7 active games becomes 6. Empty or non-numeric text throws and is ignored.
                if (int.Parse(_gamesInOrderUntil_InputTxt.parent.GetComponent<UIInput>().value) > GlobalConfig.Get().ActiveGames.Count - 1)
                {
                    _gamesInOrderUntil_InputTxt.text = (GlobalConfig.Get().ActiveGames.Count - 1).ToString();
                    _gamesInOrderUntil_InputTxt.parent.GetComponent<UIInput>().value = _gamesInOrderUntil_InputTxt.text;
                }
            }
            catch { }
        }

        public void PlayInOrder(UIToggle uiToggle)
        {
            // While the limit is flagged incorrect, turning the toggle on returns without applying
            // play-in-order.
            if (!_playInOrderUntilIsCorrect && uiToggle.value)
            {
                // Resetting wrong toggle
                uiToggle.instantTween = true;
                StartCoroutine(SetToggle(uiToggle, true));
                return;
            }

            SetPlayInOrder(uiToggle.value);
        }

        /// <summary>
        /// Handle the input change of the playInOrder Min Value
        /// </summary>
        public void SetPlayInOrderLimit(UILabel label)
        {
            int value = 0;
            // Non-numeric text is ignored. A value below the mandatory count is reset to that
            // count with an error and is not saved. Otherwise it is capped at the active count
            // minus one and saved. With 3 mandatory and 8 active games, 1 becomes 3 unsaved and 20
            // is saved as 7.
            if (int.TryParse(label.text, out value))
            {
                if (value < _minimumGamesInOrder)
                {
                    label.text = _minimumGamesInOrder.ToString();
                    label.parent.GetComponent<UIInput>().value = _minimumGamesInOrder.ToString();
                    _gamesInOrderUntil_InputTxt.GetComponentInParent<LANRATIX.ACE.UI.InputHelperComp>().SetError(_untilValueIncorrect_Key);
                    return;
                }
                else
                {
                    value = value > GlobalConfig.Get().ActiveGames.Count - 1 ? GlobalConfig.Get().ActiveGames.Count - 1 : value;
                }
                
                label.text = value.ToString();
                GlobalConfig.Get().SetPlayInOrderUntil(value);
                label.parent.GetComponent<UIInput>().value = label.text;
                _gamesInOrderUntil_InputTxt.GetComponentInParent<LANRATIX.ACE.UI.InputHelperComp>().SetError(null);
                _playInOrderUntilIsCorrect = true;
            }
        }

        /// <summary>
        /// Handle the input change of the stars limit
        /// </summary>
        public void SetStarsLimit(UILabel label)
        {
            int value = 0;
            // For stars, a value below 1 is shown as 1 without saving, and a value above 5 is
            // saved as 5. For example, 0 stays unsaved and 9 is saved as 5.
            if (int.TryParse(label.text, out value))
            {
                if (value < 1)
                {
                    label.text = "1";
                    label.parent.GetComponent<UIInput>().value = "1";
                    return;
                }
                else
                {
                    value = value > 5 ?  5: value;
                }
                label.text = value.ToString();
                GlobalConfig.Get().SetMinimunStars(value);
                label.parent.GetComponent<UIInput>().value = value.ToString() ?? "";
            }
        }

        public void OnFocusLoss()
        {
            //// reset value if it has changed back to empty string
            if (string.IsNullOrEmpty(_gamesInOrderUntil_InputTxt.parent.GetComponent<UIInput>().value))
            {
                _gamesInOrderUntil_InputTxt.text = GlobalConfig.Get().PlayInOrderUntil.ToString();
                _gamesInOrderUntil_InputTxt.parent.GetComponent<UIInput>().value = GlobalConfig.Get().PlayInOrderUntil.ToString();
            }
        }

        public void UpdateGrid()
        {
            _uiGrid.ResetToList(_lastGamesOrder);
        }

        /// <summary>
        /// Returns true when the counts differ or any position holds a different name.
        /// </summary>
        private bool ShouldResetGameListOnGrid(ref List<Transform> lastList, ref List<Transform> newList)
        {
            if (lastList.Count != newList.Count)
            {
                return true;
            }

            for (int i = 0; i < lastList.Count; i++)
            {
                if (lastList[i].name != newList[i].name)
                {
                    return true;
                }
            }

            return false;
        }

        private IEnumerator LoadDataCoroutine()
        {
            if (Application.isPlaying == true)
            {
                
                
                // Old rows are unlinked and removed first, so a reload never doubles rows or drag
                // handlers.
                DestroyItems();
                string[] games = GlobalSettings.Get().Games;
                _fixedGames = GlobalConfig.Get().MandatoryGames.ToList();
                for (int i = 0; i < games.Length; i++)
                {
                    string gameName = games[i];
                    if (gameName.Equals("BRT")) continue;
                    GameObject newGo = NGUITools.AddChild(_uiGrid.gameObject, _gameItemPrefab);
                    newGo.GetComponent<GameItem>().SetGame(gameName);

                    string newName = gameName;
                    // The prefix is the game's position in the full games array, so the skipped
                    // BRT entry still uses up a number; for example, Foo at index 3 becomes
                    // 03_Foo.
                    int index = games.ToList().FindIndex(x => x.Equals(gameName));

                    newName = (index < 10 ? "0" : "") + index + "_" + gameName;
                    // Mandatory games use their position in the mandatory list instead, so the
                    // second one becomes 01_Foo. The list entry is overwritten with that name, and
                    // the row cannot be dragged and has its toggle switched on and disabled.
                    if (_fixedGames != null && _fixedGames.Contains(gameName))
                    {
                        index = _fixedGames.FindIndex(x => x.Equals(gameName));
                        newName = (index < 10 ? "0" : "") +index + "_" + gameName;
                        _fixedGames[index] = newName;

                        newGo.GetComponent<UIDragDropItemExtended>().interactable = false;
                        newGo.GetComponent<UIToggle>().value = true;
                        newGo.GetComponent<UIToggle>().enabled = false;
                    } 

                    newGo.name = newName;

                    newGo.GetComponent<UIDragDropItemExtended>().OnDragFinished += UpdateActiveGamesList;
                }

                _MinimunStars_InputTxt.value = GlobalConfig.Get().MinimunStars.ToString() ?? "";                

                GetComponentInChildren<UIScrollBar>().value = 0;
                _uiGrid.repositionNow = true;
                yield return new WaitForSeconds(0.2f);
                _uiGrid.repositionNow = false;
                _minimumGamesInOrder = _fixedGames != null ? _fixedGames.Count : 0;

                // The stored limit is raised to at least the mandatory count and written back; for
                // example, a stored 2 with 4 mandatory games becomes 4.
                int playInOrder = Mathf.Max(GlobalConfig.Get().PlayInOrderUntil, _minimumGamesInOrder);
                _gamesInOrderUntil_InputTxt.text = playInOrder.ToString();
                GlobalConfig.Get().SetPlayInOrderUntil(playInOrder);

                _sortAgain = true;
                UpdateActiveGamesList();
            }

            yield return null;
        }

        private void DestroyItems()
        {
            UnlinkEvents();
            NGUITools.DestroyChildren(_uiGrid.transform);
        }

        private void UnlinkEvents()
        {
            if (_uiGrid == null) return;
            List<Transform> items = _uiGrid.GetChildList();


            if (items.Count > 0)
            {
                // A child without the drag component throws inside the try and is logged, so the
                // remaining children are still unlinked.
                foreach (UIDragDropItemExtended item in items.Select(x => x.GetComponent<UIDragDropItemExtended>()).ToList())
                {
                    try
                    {
                        item.OnDragFinished -= UpdateActiveGamesList;
                    }
                    catch
                    {
                        DebugX.LogError("Fail unlink OnDragFinished delegate");
                    }
                }
            }
        }

        private IEnumerator SetToggle(UIToggle toggle, bool value)
        {
            toggle.value = value;
            yield return new WaitForEndOfFrame();
        }


        private void SetPlayInOrder(bool playInOrder)
        {
            // When play-in-order is switched on with a negative stored limit, the active count is
            // run through SetPlayInOrderLimit instead. For example, 8 active games give a saved
            // limit of 7.
            if (GlobalConfig.Get().PlayInOrderUntil < 0 & playInOrder)
            {
                _gamesInOrderUntil_InputTxt.text = GlobalConfig.Get().ActiveGames.Count.ToString();
                SetPlayInOrderLimit(_gamesInOrderUntil_InputTxt);
            }

            // Re-sorting by prefix puts the non-mandatory games back in their original order after
            // the change.
            _sortAgain = true;
            UpdateActiveGamesList();
        }


        

    }
}
