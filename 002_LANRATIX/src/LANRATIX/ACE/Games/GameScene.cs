/*
 * Sequences a scene's game stages and reports game start and end to analytics. Once the context
 * has a current user, it starts the first stage. Each ContinueToNextStage waits a frame, activates
 * and starts the pending stage, then advances to that stage's nextStage. When no stage remains,
 * the game finishes and the battery moves to its next stage.
 */
using System.Collections;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Games {
  public class GameScene : BaseComponent {
    [UsedImplicitly, SerializeField]
    protected GameStage nextGameStage;

    [UsedImplicitly, SerializeField]
    protected string overrideSceneAfterExit;

    [UsedImplicitly]
    public void ResetGame() {
      SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    [UsedImplicitly]
    public void ContinueToNextStage() {
      StartCoroutine(_ContinueToNextStage());
    }

    [UsedImplicitly]
    public void LeaveGame() {
      StartCoroutine(_LeaveGame(0f));
      // Leaving and finishing run the same path; only the flag passed to GameEnded differs, true
      // for leaving.
      AnalyticsManager.Get().GameEnded(this.gameObject.scene.name, true);
    }

    [UsedImplicitly]
    public void FinishGame() {
      StartCoroutine(_FinishGame(0f));
      AnalyticsManager.Get().GameEnded(this.gameObject.scene.name, false);
    }

    protected override void Start() {
      base.Start();
      StartCoroutine(_Start());
    }

    private IEnumerator _ContinueToNextStage() {
      yield return null;
      if (nextGameStage != null) {
        nextGameStage.gameObject.SetActive(true);
        nextGameStage.enabled = true;
        nextGameStage.StartStage();
        // This is read after StartStage returns, so a stage can still set nextStage inside
        // StartStage.
        nextGameStage = nextGameStage.nextStage;
      }
      else {
        FinishGame();
        yield break;
      }
    }

    private IEnumerator _Start() {
      var context = Context.Get();
      var time = Time.fixedTime;
      while (context.CurrentUser == null) {
        yield return null;
      }
      AnalyticsManager.Get().GameStarted(this.gameObject.scene.name);
      ContinueToNextStage();
      yield return null;
    }

    private IEnumerator _LeaveGame(float delay) {
      yield return StartCoroutine(_FinishGame(delay));
    }

    private IEnumerator _FinishGame(float delay) {
      yield return new WaitForSeconds(delay);
      BatteryManager.AdvanceBatteryStage();
    }
  }
}
