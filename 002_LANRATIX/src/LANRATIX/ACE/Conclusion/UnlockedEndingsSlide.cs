/*
 * Shows one portrait per child of EndingsList. The first TimesFinishedGame portraits show endings
 * named, in order, by GlobalSettings.Endings, and the rest show the unknown portrait. The slide
 * has no next button and never reports itself empty.
 */
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Conclusion {
	public class UnlockedEndingsSlide : BaseComponent, IConclusionSlide {
		private UISprite[] _portraits;
		private string[] _endingNames;

		protected override void Awake() {
			base.Awake();

			_endingNames = GlobalSettings.Get().Endings;
			var endingsObjs = transform.Find("EndingsList");
			_portraits = new UISprite[endingsObjs.childCount];
			for (int i = 0; i < endingsObjs.childCount; i++) {
				_portraits[i] = endingsObjs.GetChild(i).Find("Portrait")
					.GetComponentInChildren<UISprite>(true);
			}
		}

		public void Open() {
			gameObject.SetActive(true);

			int timesFinished = Context.Get().CurrentUser.TimesFinishedGame;

			for (int i = 0; i < _portraits.Length; i++) {
				// For example, with timesFinished 2, portraits 0 and 1 are revealed. _endingNames
				// needs at least as many entries as portraits revealed.
				if (timesFinished > i) {
					string endingName = _endingNames[i];
					_portraits[i].spriteName = string.Format("PortraitAL_{0}", endingName);
				} else {
					_portraits[i].spriteName = "PortraitAL_Unknown";
				}
			}
		}

		public void Close() {
			gameObject.SetActive(false);
		}

		public UIButton GetNextBtn() {
			return null;
		}

		public bool IsEmpty() {
			return false;
		}
	}
}
