/*
 * Runs an interstitial stage between game phases. StartStage restarts its tweens and points its
 * next stage at the parent BaseGame. It then either skips straight on or shows the one panel
 * matching the interstitial type. Continuing or replaying hands control back to GameScene, then
 * reverses the tweens and hides the object once they finish; _finishing blocks repeat presses
 * meanwhile. SetInterstitialType must be called before StartStage.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using LANRATIX.ACE.Games;
using UnityEngine;

namespace LANRATIX.ACE.Games {
  public class GameInterstitial : GameStage {
    [SerializeField]
    private UITweener[] _tweenersToReset;

    [SerializeField]
    private GameObject _objectStartInitialTrial;

    [SerializeField]
    private GameObject _RepeatStartingWindowTrials;

    [SerializeField]
    private GameObject _ReadyToTest;

    [SerializeField]
    private GameObject _InstructionsReminder;
    
    [SerializeField]
    private GameObject _TimeIsOut;

    private bool _finishing;
    private GenericGame.BaseGame _gameStage;
    private bool _automaticSkip;
    private bool Tutorial;
    private GenericGame.IntersitialType _intersitialType;

    protected override void Awake() {
      base.Awake();

      _finishing = false;
      _gameStage = GetComponentInParent<GenericGame.BaseGame>();
    }

    public void SetInterstitialType(GenericGame.IntersitialType _intersitialType, bool automaticSkip) {
      this._intersitialType = _intersitialType;
      Tutorial = false;
      // Only the instructions-reminder type turns continue into a tutorial replay.
      if (_intersitialType == GenericGame.IntersitialType.INSTRUCTIONSREMINDER) {
        Tutorial = true;
      }

      _automaticSkip = automaticSkip;
    }

    public override void StartStage() {
      foreach (var uiTweener in _tweenersToReset) {
        uiTweener.PlayForward();
        uiTweener.ResetToBeginning();
        uiTweener.enabled = true;
      }
      // This is set before any finish, because GameScene reads nextStage right after StartStage
      // returns and so moves on to the parent game next. It holds even on automatic skip, because
      // ContinueToNextStage waits a frame first.
      nextStage = _gameStage;
      if (_automaticSkip) {
        PlayNextStage();
        return;
      }

      gameObject.SetActive(true);
      _objectStartInitialTrial.SetActive(_intersitialType == GenericGame.IntersitialType.STARTINITIALTRIALS);
      _RepeatStartingWindowTrials.SetActive(_intersitialType == GenericGame.IntersitialType.REPEATSTARTINGWINDOWTRIALS);
      _ReadyToTest.SetActive(_intersitialType == GenericGame.IntersitialType.READYTOTEST);
      _InstructionsReminder.SetActive(_intersitialType == GenericGame.IntersitialType.INSTRUCTIONSREMINDER);
      _TimeIsOut.SetActive(_intersitialType == GenericGame.IntersitialType.TIMEISOUT);
    }

    [UsedImplicitly]
    public void ReplayTutorial() {
      if (_finishing) {
        return;
      }
      // Passes whether the timeout panel is the one shown.
      _gameStage.RepeatTutorial(_intersitialType == GenericGame.IntersitialType.TIMEISOUT);
      FinishStage();
    }

    [UsedImplicitly]
    public void PlayNextStage() {
      // This check comes before the _finishing check; ReplayTutorial applies the same guard
      // itself.
      if (Tutorial) {
        ReplayTutorial();
        return;
      }

      if (_finishing) {
        return;
      }

      FinishStage();
    }

    protected override void FinishStage() {
      gameScene.ContinueToNextStage();
      StartCoroutine(_Finish());
    }

    private IEnumerator _Finish() {
      _finishing = true;
      var wait = 0f;
      foreach (var tweener in _tweenersToReset) {
        tweener.PlayReverse();
        // Only tween durations count toward the wait here, not tween delays.
        wait = Mathf.Max(wait, tweener.duration);
      }

      yield return new WaitForSeconds(wait);
      _finishing = false;
      gameObject.SetActive(false);
    }
  }
}
