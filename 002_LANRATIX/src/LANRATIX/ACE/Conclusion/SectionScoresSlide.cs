/*
 * Shows one conclusion slide per section, named after its game object. It lists the section's
 * games that are also globally active, each with its stars. It also animates an overall star
 * rating averaged over the games that have a score. ExecuteInEditMode makes Awake run in the
 * editor as well, and Open initializes the slide if Awake has not.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Users;
using UnityEngine;

namespace LANRATIX.ACE.Conclusion {
	[ExecuteInEditMode]
	public class SectionScoresSlide : BaseComponent, IConclusionSlide {
		private UITweener[] _starsTweeners;
		private string _sectionName;
		private List<string> _sectionActiveGames;

		private Localize _descriptionLocalize;

		private UIGrid _gameListGrid;
		private UIScrollView _gameListScroller;

		[SerializeField] private GameObject _gameItemPrefab;

		protected override void Awake() {
			base.Awake();
			Initialize();
		}

		private void Initialize() {
			Localize nameLocalize = transform.Find("Name").GetComponent<Localize>();
			// The object name drives the localization terms and the GlobalSettings section lookup.
			// For example, an object named Attention gets the term Conclusion_ScoresAttention.
			_sectionName = gameObject.name;
			nameLocalize.SetTerm(string.Format("Conclusion_Scores{0}", _sectionName));

			Transform gameList = transform.Find("GamesList");
			_gameListGrid = gameList.GetComponent<UIGrid>();
			_gameListScroller = gameList.GetComponent<UIScrollView>();
			_descriptionLocalize = GetLocalize("Description");

			string[] activeGamesInSect = GlobalSettings.Get().GetSection(_sectionName).games;
			if (activeGamesInSect.Length == 0) {
				// Destroy takes effect at the end of the frame, so the rest of this method still
				// runs and leaves an empty game list.
				Destroy(gameObject);
			}

			_sectionActiveGames = new List<string>(activeGamesInSect.Length);
			IEnumerable<string> activeGames = GlobalConfig.Get().ActiveGames;
			// The section's order is kept, filtered to games that GlobalConfig marks as active.
			foreach (string gameName in activeGamesInSect) {
				if (activeGames.Contains(gameName)) {
					_sectionActiveGames.Add(gameName);
				}
			}

			Transform starsTr = transform.Find("Overall Stars");
			// Five slots are allocated, and the loop fills one per child of Overall Stars.
			_starsTweeners = new UITweener[5];
			for (int i = 0; i < starsTr.childCount; i++) {
				_starsTweeners[i] = starsTr.GetChild(i).Find("Active").GetComponent<UITweener>();
			}
		}

		public void Open() {
			// A null name means Initialize has not run yet.
			if (_sectionName == null) {
				Initialize();
			}

			gameObject.SetActive(true);
			
			StartCoroutine(_ShowStars(CalculateNumberOfStars()));

			SetLocalizeFKey(_descriptionLocalize, "Conclusion_Scores{0}Description", _sectionName);

			StartCoroutine(_SetupGames(_sectionActiveGames));
		}

		public void Close() {
			gameObject.SetActive(false);
		}

		public UIButton GetNextBtn() {
			return transform.Find("NextBtn").GetComponent<UIButton>();
		}

		private IEnumerator _skipToNexSection() {
			yield return null;
			EventDelegate.Execute(GetNextBtn().onClick);
		}

		private Localize GetLocalize(string objectName) {
			return transform.Find(objectName).GetComponent<Localize>();
		}

		/// <summary>
		/// The first star appears after 1 s, then one more every 0.35 s. Three stars finish after 1
		/// + 3 × 0.35 = 2.05 s. ResetToBeginning restarts each tween from its start.
		/// </summary>
		private IEnumerator _ShowStars(int count) {
			var waiter = new WaitForSeconds(1);

			yield return waiter;

			for (int i = 0; i < count; i++) {
				_starsTweeners[i].PlayForward();
				_starsTweeners[i].ResetToBeginning();
				yield return new WaitForSeconds(.35f);
			}
		}

		/// <summary>
		/// Averages stars over scored games only, since unscored ones are skipped. Math.Round
		/// rounds halves to even: 3 and 4 stars give 3.5, which rounds to 4, while 2 and 3 give
		/// 2.5, which rounds to 2.
		/// </summary>
		private int CalculateNumberOfStars() {
			User user = Context.Get().CurrentUser;
			ScoreStarsCalculator calc = ScoreStarsCalculator.Get();
			float starsTot = 0;
			int gamesConsidered = 0;

			foreach (var gameName in _sectionActiveGames) {
				GameScore score = user.FindGameScore(gameName);
				if (score != null) {
					starsTot += calc.GetStarsForScore(gameName, user, score.Score);
					gamesConsidered++;
				}
			}

			// With no scored games this returns 0 rather than dividing by zero.
			if (gamesConsidered == 0) {
				return 0;
			}

			starsTot /= gamesConsidered;
			return (int) System.Math.Round(starsTot);
		}

		private static void SetLocalizeFKey(Localize loc, string keyTpl, string arg) {
			loc.SetTerm(string.Format(keyTpl, arg));
			// Sending OnLocalize applies the formatted term immediately.
			loc.SendMessage("OnLocalize", false);
		}

		/// <summary>
		/// Rebuilds the rows like the high-scores slide, but with stars only and no score labels or
		/// anchoring.
		/// </summary>
		private IEnumerator _SetupGames(IEnumerable<string> games) {
			NGUITools.DestroyChildren(_gameListGrid.transform);

			foreach (string gameName in games) {
				GameObject newGameItem = NGUITools.AddChild(_gameListGrid.gameObject, _gameItemPrefab);
				newGameItem.transform.Find("IconHolder/GameIcon").GetComponent<UISprite>().spriteName = gameName;

				Localize gameNameLoc = newGameItem.transform.Find("GameName").GetComponent<Localize>();
				gameNameLoc.SetTerm(string.Format("{0}_Name", gameName));
				gameNameLoc.SendMessage("OnLocalize", false);

				GameScore gameScore = Context.Get().CurrentUser.FindGameScore(gameName);
				if (gameScore != null) {
					Transform starsTr = newGameItem.transform.Find("Stars");
					int starsCount = ScoreStarsCalculator.Get()
						.GetStarsForScore(gameName, Context.Get().CurrentUser, gameScore.Score);
					for (int i = 0; i < starsCount; i++) {
						starsTr.GetChild(i).Find("Active").SendMessage("PlayForward");
					}
				}
			}

			_gameListGrid.Reposition();
			yield return null;
			_gameListScroller.ResetPosition();
		}

		/// <summary>
		/// True when none of the section's games is globally active.
		/// </summary>
		public bool IsEmpty() {
			return _sectionActiveGames.Count == 0;
		}
	}
}
