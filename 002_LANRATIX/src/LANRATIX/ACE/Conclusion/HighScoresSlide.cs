/*
 * Builds a conclusion slide listing each globally active game except BRT and WTNumber. Each row
 * shows the game's icon, localized name, earned stars, and the current user's current and high
 * score. The game list is copied once in Awake, and each Open clears and rebuilds the grid.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.Common;
using UnityEngine;
using LANRATIX.ACE.Users;

namespace LANRATIX.ACE.Conclusion {
	public class HighScoresSlide : BaseComponent, IConclusionSlide {
		private List<string> _gameNames;
		private UIGrid _gameListGrid;
		private UIScrollView _gameListScroller;

		[SerializeField] private GameObject _gameScoreItemPrefab;

		protected override void Awake() {
			base.Awake();

			Transform gameList = transform.Find("ListFrame/GamesList");
			_gameListGrid = gameList.GetComponentInChildren<UIGrid>(true);
			_gameListScroller = gameList.GetComponentInChildren<UIScrollView>(true);
			_gameNames = new List<string>(GlobalConfig.Get().ActiveGames);
			// Remove does nothing for a name that is not present.
			_gameNames.Remove("BRT");
			_gameNames.Remove("WTNumber");
		}

		public void Open() {
			gameObject.SetActive(true);
			StartCoroutine(_SetupGames(_gameNames));
		}

		public void Close() {
			gameObject.SetActive(false);
		}

		public UIButton GetNextBtn() {
			return transform.Find("NextBtn").GetComponent<UIButton>();
		}

		private IEnumerator _SetupGames(IEnumerable<string> games) {
			// Clearing old rows keeps repeated Open calls from duplicating items.
			NGUITools.DestroyChildren(_gameListGrid.transform);

			foreach (string gameName in games) {
				GameObject newGameItem = NGUITools.AddChild(_gameListGrid.gameObject, _gameScoreItemPrefab);
				newGameItem.transform.Find("IconHolder/GameIcon").GetComponent<UISprite>().spriteName = gameName;

				Localize gameNameLoc = newGameItem.transform.Find("GameName").GetComponent<Localize>();
				gameNameLoc.SetTerm(string.Format("{0}_Name", gameName));
				// Sending OnLocalize applies the new term at once.
				gameNameLoc.SendMessage("OnLocalize", true);

				GameScore gameScore = Context.Get().CurrentUser.FindGameScore(gameName);
				UIWidget wid = newGameItem.GetComponent<UIWidget>();
				// Anchoring left at relative 0 and right at relative 1, with zero offsets,
				// stretches each row to the grid's full width.
				wid.leftAnchor = new UIRect.AnchorPoint {
					absolute = 0,
					relative = 0,
					target = _gameListGrid.transform
				};

				wid.rightAnchor = new UIRect.AnchorPoint {
					absolute = 0,
					relative = 1,
					target = _gameListGrid.transform
				};

				wid.ResetAndUpdateAnchors();
 
				// Games without a score keep the prefab's default stars and labels.
				if (gameScore != null) {
					Transform starsTr = newGameItem.transform.Find("Stars");
					int starsCount = ScoreStarsCalculator.Get()
						.GetStarsForScore(gameName, Context.Get().CurrentUser, gameScore.Score);
					// starsCount must not exceed the number of children under Stars.
					for (int i = 0; i < starsCount; i++) {
						starsTr.GetChild(i).Find("Active").SendMessage("PlayForward");
					}
				
					UILabel curScoreLabel = newGameItem.transform.Find("CurrentScore").GetComponent<UILabel>();
					UILabel highScoreLabel = newGameItem.transform.Find("HighScore").GetComponent<UILabel>();

					curScoreLabel.text = gameScore.Score.ToString(CultureInfo.CurrentCulture);
					highScoreLabel.text = gameScore.HighScore.ToString(CultureInfo.CurrentCulture);
				}
			}

			_gameListGrid.Reposition();
			// Reposition lays out the rows, and one frame passes before the scroll view is reset
			// to the new layout.
			yield return null;
			_gameListScroller.ResetPosition();
		}

		/// <summary>
		/// Returns true only when every active game was excluded.
		/// </summary>
		public bool IsEmpty() {
			return _gameNames.Count == 0;
		}
	}
}
