/*
 * Polls BaseGame.Streak every frame. When the streak changes, it rewrites the label from a
 * localized format string and restarts the tween. Streaks of 1 or less keep the label hidden
 * through alpha. HideStreakAfterSeconds is a coroutine that callers can start to fade the label
 * out.
 */
using System.Collections;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.GenericGame;
using UnityEngine;

namespace LANRATIX.ACE.Games.Common
{
  [RequireComponent(typeof(UILabel))]
  [RequireComponent(typeof(TweenScale))]
  public class StreakDisplayComp : BaseComponent
  {
    [SerializeField] bool _showStreake = true;
    [SerializeField] string _localizationFormatKey;

    private string _localizationFontKey;
    private BaseGame _game;
    /// <summary>
    /// This starts at 0, so the first nonzero streak refreshes the label.
    /// </summary>
    private int _cachedStreak;
    private UILabel _label;
    private UITweener _tweener;
    private TweenAlpha _tweenerAlpha;

    #region Component life cycle

    protected override void Awake()
    {
      base.Awake();
      _game = GetComponentInParent<BaseGame>();
      _label = GetComponent<UILabel>();
      _localizationFontKey = _label.ambigiousFont.name;
      _tweener = GetComponent<UITweener>();
      _tweenerAlpha = GetComponent<TweenAlpha>();
    }

    protected override void Start()
    {
      base.Start();
      _label.alpha = 0;
      _tweener.enabled = false;
    }

    protected override void Update()
    {
      base.Update();
      if (!_showStreake)
        return;
      if (_cachedStreak != _game.Streak)
      {
        _cachedStreak = _game.Streak;

       _label.text = string.Format(LocalizationManager.GetTermTranslation(_localizationFormatKey), _game.Streak);
        // For example, streak 1 updates the text but keeps it hidden, while streak 2 shows it and
        // restarts the tween.
        bool lShowing = _game.Streak > 1;
        _label.alpha = lShowing ? 1 : 0;
        if(!lShowing)
          return;
        _tweener.ResetToBeginning();
        _tweener.PlayForward();
      }
    }

    public IEnumerator HideStreakAfterSeconds(float seconds)
    {
      // This waits in scaled time and only runs if started with StartCoroutine.
      yield return new WaitForSeconds(seconds);
      _tweenerAlpha.PlayReverse();
    }

    #endregion
  }
}
