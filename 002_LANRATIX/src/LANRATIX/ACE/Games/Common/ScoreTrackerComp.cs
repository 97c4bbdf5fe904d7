/*
 * Keeps the running match score and broadcasts each change through OnScoreChanged, which other
 * components such as the instant score feedback listen to. Begin resets the total and splits a
 * 10000-point budget across the trials. UpdateScore turns an answer result, response time and
 * streak into points, rounds them toward zero to a multiple of 10 and adds them to the total. When
 * the global config shows scores, the label is refreshed after a short animation; otherwise the
 * label and the sprite are hidden.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.GenericGame;
using UnityEngine;
using UnityEngine.Events;
using LANRATIX.ACE.Core.PlatformSpecifics;

namespace LANRATIX.ACE.Games.Common
{
  public class ScoreTrackerComp : BaseComponent
  {
    [Serializable]
    public class OnScoreChangedEvent : UnityEvent<int>
    {
    }

    public OnScoreChangedEvent OnScoreChanged;

    public int TotalScore { get; protected set; }

    private UILabel _scoreLabel;
    private int _pointsPerTrial;

    #region Component lyfe cycle

    protected override void Awake()
    {
      base.Awake();
      // The event is created if the serialized one is null, so AddListener and Invoke can be used
      // safely afterwards.
      if(OnScoreChanged == null)
      {
        OnScoreChanged = new OnScoreChangedEvent();
      }
      _scoreLabel = GetComponentInChildren<UILabel>();
      if (GlobalConfig.Get().ShowScore)
      {
      OnScoreChanged.AddListener(UpdateScoreLabel);
      }
      else
      {
       _scoreLabel.gameObject.SetActive(false);
       GetComponent<UISprite>().enabled = false;
      }
    }

    protected override void OnDestroy()
    {
      OnScoreChanged.RemoveListener(UpdateScoreLabel);
      base.OnDestroy();
    }

    #endregion

    public void UpdateScore(AnswerResult answerResult, int responseTime, bool isTarget = true, int streak = 1, bool hasStreak = true)
    {
      // The streak is reduced by one, so the first correct answer of a streak (streak 1) earns
      // only the per-trial points. Setting hasStreak to false removes the bonus entirely.
      streak = hasStreak ? streak - 1 : 0;
      int scoreAdded;
      switch(answerResult)
      {
        case AnswerResult.Correct:
          // For example, 10 trials give 1000 per trial. A correct target answer with streak 3 and
          // response time 350 then gives 2 * max(650, 200) + 1000 = 2300. Any response time of 800
          // or more earns the floor of 200 per streak step.
          scoreAdded = isTarget ? (streak * Math.Max(1000 - responseTime, 200) + _pointsPerTrial) : 0;
          break;
        case AnswerResult.Unanswered:
        case AnswerResult.Wrong:
          scoreAdded = -500;
          break;
        case AnswerResult.LateAnswer:
          scoreAdded = 0;
          break;
        default:
          // Any other enum value throws, so new AnswerResult members must be handled here.
          throw new ArgumentOutOfRangeException("answerResult", answerResult, null);
      }

      // Integer division truncates toward zero, so 2345 becomes 2340 and -505 becomes -500.
      scoreAdded = _simplifyScore(scoreAdded);

      TotalScore += scoreAdded;
      OnScoreChanged.Invoke(scoreAdded);
    }

    public void UpdateScore(int addFixedAmout)
    {
      TotalScore += addFixedAmout;
      // Fixed amounts are added as given, without rounding to a multiple of 10.
      OnScoreChanged.Invoke(addFixedAmout);
    }

    public void Begin(int totalTrials = 1)
    {
      TotalScore = 0;
      // A totalTrials of 0 throws DivideByZeroException. Remainders are dropped, so 3 trials give
      // 3333 each.
      _pointsPerTrial = 10000 / totalTrials;
      _scoreLabel.text = "0";
    }

    /// <summary>
    /// This certainly shortens the score value, but differences so small are irrelevant, and shortening in here avoids problems elsewhere
    /// </summary>
    /// <param name="rawScore"></param>
    /// <returns></returns>
    [Pure]
    private static int _simplifyScore(int rawScore)
    {
      return (rawScore / 10) * 10;
    }

    private void UpdateScoreLabel(int newScore)
    {
      // Zero changes leave the label alone.
      if(newScore != 0)
      {
        StartCoroutine(_UpdateScoreLabel());
      }
    }

    private IEnumerator _UpdateScoreLabel()
    {
      // This restarts any tween on the label's object. After 0.25 seconds of scaled time, the text
      // shows the total with group separators (N0), for example 12340 as "12,340" in English
      // cultures.
      _scoreLabel.SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
      _scoreLabel.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
      yield return new WaitForSeconds(0.25f);
      _scoreLabel.text = TotalScore.ToString("N0");
    }
  }
}
